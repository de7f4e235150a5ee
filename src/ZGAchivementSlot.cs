/*
 * Shows one achievement row in a scroll list: the current tier's text, reward and progress, trophy
 * icons for reached thresholds, and an active or inactive claim state. Init stores the scroll view
 * and manager, hands the slot's own data object to Copy, hides the trophies and calls Refresh.
 * Refresh reads the claimed-tier count and quest count for this achievement code from
 * ZGPlayerData. Clk_Reward works only in the active state. It spawns a floating copy of the reward
 * label, pays the decrypted reward into the player's coin, advances the claimed count, and asks
 * the manager and player info to refresh. DestoryEffect removes the floating copy.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ZGAchivementSlot : MonoBehaviour {

	public UIDragScrollView _dragScrollView;
	/// <summary>
	/// Set only by Init; Clk_Reward needs Init to have run first.
	/// </summary>
	ZGUIManager _uiManager;

	public UILabel _title;
	public UILabel _reward;
	public UILabel _count;
	public UISprite[]	_tropi = new UISprite[3];

	public GameObject _deactvateObject;
	public GameObject _activObject;

	public ZGExcelData_Achivement	_achivementData = new ZGExcelData_Achivement();

	public NGUILabelChange	_labelChange;

	//-------------------------------------------------------------------------------------
	public void Init( UIScrollView sclollView, ZGUIManager manager, ZGExcelData_Achivement achivementData ) {
		_dragScrollView.scrollView = sclollView;
		_uiManager = manager;

		// The slot's own _achivementData instance is passed to Copy, and Refresh and Clk_Reward
		// read only that instance.
		achivementData.Copy( _achivementData );

		// Trophies start hidden because Refresh only ever switches trophies on, never off.
		for( int i = 0; i < _tropi.Length; i++ ) {
			_tropi[i].gameObject.SetActive( false );
		}

		Refresh();
	}
	//-------------------------------------------------------------------------------------
	public void Refresh() {
		// wasDone is both the number of tiers already claimed and the index of the current tier in
		// TEXT, REWARD and COUNT.
		int wasDone = ZGPlayerData.GetAchivementCount(_achivementData.CODE);

		// With 3 rewards, wasDone of 0 to 2 shows that tier, and wasDone of 3 takes the completed
		// branch below.
		if( wasDone < _achivementData.REWARD.Count ) {
			_title.text = _achivementData.TEXT[wasDone];

			_labelChange.Set( _title, _achivementData.TEXT[ wasDone ] );

			// REWARD entries are stored encrypted and are decrypted just for display.
			int rewordVal = ObscuredInt.Decrypt( _achivementData.REWARD[wasDone] );
			_reward.text = rewordVal.ToString();

			int wasQuestCount = ZGPlayerData.GetQuestCNT( _achivementData.CODE );
			// Trophies count the thresholds the quest count has reached, whether or not they were
			// claimed. For example, COUNT {10,50,100} with 60 quests lights 2 trophies. _tropi
			// must hold at least that many entries.
			int trophyCount = 0;
			for( int i = 0; i < _achivementData.COUNT.Count; i++ ) {
				if( wasQuestCount >= _achivementData.COUNT[i] ) {
					trophyCount++;
				}
			}

			for( int i = 0; i < trophyCount; i++ ) {
				_tropi[i].gameObject.SetActive( true );
			}

			_count.text = ZGLog.Msg( wasQuestCount.ToString(), " / ", _achivementData.COUNT[wasDone].ToString() );
			
			// Claiming opens only once the quest count meets the current tier's target, so "60 /
			// 100" stays inactive.
			if( wasQuestCount < _achivementData.COUNT[wasDone] ) {
				_deactvateObject.SetActive( true );
				_activObject.gameObject.SetActive( false );
			}
			else {
				_deactvateObject.SetActive( false );
				_activObject.gameObject.SetActive( true );
			}
		}
		else {
			// Every tier claimed: the last text is shown, reward and count are blanked, the
			// inactive object is shown, and one trophy is lit per TEXT entry.
			_title.text = _achivementData.TEXT[_achivementData.TEXT.Count - 1];

			_labelChange.Set( _title, _achivementData.TEXT[_achivementData.TEXT.Count - 1] );

			_reward.text = string.Empty;
			_count.text = string.Empty;

			_activObject.gameObject.SetActive( false );
			_deactvateObject.SetActive( true );

			for( int i = 0; i < _achivementData.TEXT.Count; i++ ) {
				_tropi[i].gameObject.SetActive( true );
			}
		}
	}
	//-------------------------------------------------------------------------------------
	public void Clk_Reward() {
		// Ignores clicks unless Refresh left the row in its active state.
		if( _deactvateObject.activeSelf || !_activObject.activeSelf ) return;

		// The reward label is cloned under the same parent, raised 155 units over 0.5 s, and faded
		// out over 0.2 s after a 0.3 s delay. DestoryEffect is named as the finish callback of the
		// position tween.
		GameObject aniRewardCoin = Instantiate( _reward.gameObject );
		
		aniRewardCoin.transform.parent = _reward.transform.parent;
		aniRewardCoin.transform.localScale = _reward.transform.localScale;
		aniRewardCoin.transform.position = _reward.transform.position;
		
		Vector3 aniVec = aniRewardCoin.transform.localPosition;
		aniVec.y += 155.0f;
		TweenPosition tp = TweenPosition.Begin( aniRewardCoin, 0.5f, aniVec );
		tp.eventReceiver = this.gameObject;
		tp.callWhenFinished = "DestoryEffect";
		tp.method = UITweener.Method.EaseIn;
		
		TweenAlpha ta = TweenAlpha.Begin( aniRewardCoin, 0.2f, 0.0f );
		ta.delay = 0.3f;
		
		// Finds the player's record by code. CNT indexes the reward before it is incremented, so
		// the current tier is paid once and the next tier becomes current. The loop stops at the
		// first match.
		for( int i = 0; i < ZGPlayerData._achivementData.Count; i++ ) {
			if( ZGPlayerData._achivementData[i].KEY.Equals( _achivementData.CODE ) ) {
				int v = _achivementData.REWARD[ZGPlayerData._achivementData[i].CNT];
				ZGPlayerData._coin += ObscuredInt.Decrypt(v);
				ZGPlayerData._achivementData[i].CNT++;
				
				_uiManager.Clk_AhivementReward();
				_uiManager._achiveProc.Refresh();
				ZGPlayerInfoUi.Refresh();

				return;
			}
		}
	}
	/// <summary>
	/// Reached by name from the position tween's finish callback. Obj is that tween, so its game
	/// object is the floating copy.
	/// </summary>
	void DestoryEffect( TweenPosition Obj ) {
		if( Obj != null ) {
			Destroy( Obj.gameObject );
		}
	}
	//-------------------------------------------------------------------------------------
}
