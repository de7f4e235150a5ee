/*
 * A revive prompt. OK spends a heart, revives the player, and drops a physics heart effect from
 * the spent heart's slot. NO hands over to the player-death popup. Both choices hide the prompt.
 */
using UnityEngine;

public class ZGRevivePopupUI : MonoBehaviour {

	//-------------------------------------------------------------------------------------------
	public void	Clk_OK() {
		// The count is lowered before indexing, so the new count points at the heart just spent: 3
		// hearts become 2, which selects _heart[2], the third icon. This needs at least one heart.
		ZGPlayer.player.HEART_COUNT--;
		ZGPlayer.player.Revive();
		
		Transform heart = ZGUIManager._instance._heartUI._heart[ZGPlayer.player.HEART_COUNT].cachedTransform;
		Transform heartEffect = ZGDataContainer.GetPrefab( "HeartDropObject" );
		Transform effect = Instantiate( heartEffect );
		if( effect != null ) {
			effect.parent = heart.parent;
			effect.localScale = Vector3.one;
			effect.localPosition = heart.localPosition;
			
			Rigidbody rigidBody = effect.GetComponent< Rigidbody>();
			// An upward force of 100 along the y axis.
			rigidBody.AddForce( Vector3.up * 100.0f );
		}
		
		this.gameObject.SetActive( false );
	}
	//-------------------------------------------------------------------------------------------
	public void Clk_NO() {
		ZGUIManager.PlayerDiePopupCall();
		this.gameObject.SetActive( false );
	}
}
