/*
 * A breakable chest that takes three hits. Each hit enables its animator, plays the attack sound
 * and switches to the hit state. The third hit destroys it, gives the player experience and
 * reports a kill to the daily quests.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZGChest : ZGCharacter
{
	[HideInInspector]
	public	bool		_isChest	= false;
	[HideInInspector]
	public	Transform	_thisTRS;

	private int	_chestHP = 3;

	public Animator		_animator;

	IEnumerator Start()
	{
		yield return null;
		// _thisTRS stays null until one frame after Start begins.
		_thisTRS	= this.transform;
	}

	private void Init(bool isChest)
	{
		_isChest = isChest;
	}

	public void Hit()
	{
		_animator.enabled	= true;
		ZGSoundMgr.PlaySound("attack");
		_animator.SetInteger("Change", 1);
		_chestHP--;

		if(_chestHP <= 0)
		{
			// Destroy takes effect at the end of the frame, so the experience and quest calls
			// below still run with this object intact.
			Destroy(this.gameObject);
            ZGPlayer.player.Expup();
            ZGExcelLoader_DailyQuest.QuestPlay(DALILYQUEST_TYPE.KILL, this);
		}
	}

	public override void PlaySound_DAMAGE()
	{
		ZGSoundMgr.PlaySound("open_chest");
	}

	public override void PlaySound_DIE()
	{
		ZGSoundMgr.PlaySound("trick_block");
	}

	public void ChangeAnimation(int STATE_TYPE)
	{
		_STATE_TYPE = (ANIMATION_TYPE)STATE_TYPE;

		// IDLE resets the scale and DAMAGE enlarges it to 1.3. Other states keep the current
		// scale.
		if (_STATE_TYPE == ANIMATION_TYPE.IDLE)
		{
			this.transform.localScale = Vector3.one;
		}
		else if (_STATE_TYPE == ANIMATION_TYPE.DAMAGE)
		{
			this.transform.localScale = (Vector3.one * 1.3f);
		}

		_animator.SetInteger("Change", STATE_TYPE);
	}
}
