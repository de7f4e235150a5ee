/*
 * A pickup that alternates between an angel buff and a devil buff on a timer and grants the buff
 * currently shown when Stand is called. Every _buffChangeTime seconds Update flips _isAngel. Its
 * setter advances that side's buff by one, wrapping, and swaps the icon state and the character's
 * animator controller. Stand applies the buff and destroys the pickup.
 */
using UnityEngine;

public class ZGAngel : ZGCharacter
{
	public Animator	_characterCtrl	= null;
	public Animator	_buffIcon		= null;

	public float	_buffChangeTime	= 0.5f;
	private float	_time			= 0.0f;

	/// <summary>
	/// Assigning this always advances a buff cycle, even when the value does not change.
	/// </summary>
	private bool	_isAngel
	{
		get { return _angel_devilCheck; }
		set
		{
			_angel_devilCheck = value;
			if(_angel_devilCheck == true)
			{
				SetAngel();
			}
			else
			{
				SetDevil();
			}
		}
	}
	private bool	_angel_devilCheck = false;

	private PLAYER_BUFF _angelBuff = PLAYER_BUFF.ANGEL_MAX;
	private PLAYER_BUFF _divelBuff = PLAYER_BUFF.DEVIL_MAX;

	private PLAYER_BUFF _currentBuff = PLAYER_BUFF.NONE;

	void SetAngel()
	{
		// Starting from ANGEL_MAX, the first step wraps to ONEPUNCH; SetDevil likewise wraps to
		// REVERSE.
		_angelBuff = (PLAYER_BUFF)((int)_angelBuff + 1);
		if (_angelBuff >= PLAYER_BUFF.ANGEL_MAX)
		{
			_angelBuff = PLAYER_BUFF.ONEPUNCH;
		}
		_buffIcon.SetInteger("Change", (int)_angelBuff);
		_characterCtrl.runtimeAnimatorController = ZGDataContainer.GetRuntimeAnimatorController("CTRL_Angel");

		_currentBuff = _angelBuff;
	}
	void SetDevil()
	{
		_divelBuff = (PLAYER_BUFF)((int)_divelBuff + 1);
		if (_divelBuff >= PLAYER_BUFF.DEVIL_MAX)
		{
			_divelBuff = PLAYER_BUFF.REVERSE;
		}
		_buffIcon.SetInteger("Change", (int)_divelBuff);
		_characterCtrl.runtimeAnimatorController = ZGDataContainer.GetRuntimeAnimatorController("CTRL_Devil");

		_currentBuff = _divelBuff;
	}

	void Init()
	{
		if (UnityEngine.Random.Range(0, 2) == 1)
		{
			_currentBuff = _angelBuff = (PLAYER_BUFF)UnityEngine.Random.Range(0, 4);
		}
		else
		{
			_currentBuff = _divelBuff = (PLAYER_BUFF)UnityEngine.Random.Range(5, 8);
		}
		// This assignment runs SetAngel or SetDevil, so the randomly picked buff is advanced one
		// step before it is first shown.
		_isAngel		= _currentBuff < PLAYER_BUFF.ANGEL_MAX;

		_time = _buffChangeTime;
	}

	// Update is called once per frame
	void Update()
	{
		_time -= Time.deltaTime;
		if(_time <= 0)
		{
			_isAngel	= !_isAngel;
			_time		= _buffChangeTime;
		}
	}

	public void		Stand()
	{
		// Devil-side buffs count toward K025. The count rises by one per use while it is below 30
		// and the knight's season has been reached, so 29 becomes 30, and any later devil use
		// calls TakeHideCharacter.
		if (_currentBuff >= PLAYER_BUFF.REVERSE)
		{
			int count	= EncryptedPlayerPrefs.GetInt("DEVEL_COUNT", 0);
			if (count < 30)
			{
				ZGExcelData_Knight	data	= ZGDataContainer.GetKnightData("K025");
				if (data != null)
				{
					if (data.SEASON <= ZGWWW.Season)
					{
						EncryptedPlayerPrefs.SetInt("DEVEL_COUNT", count + 1);
					}
				}
			}
			else
			{
				ZGPlayerData.TakeHideCharacter("K025");
			}
		}
		
		// With the IMMUNITY_DEVIL skill only buffs below REVERSE are applied; the pickup is
		// destroyed either way.
		if(ZGPlayer.player._playerData.SKILL != KNIGHT_SKILL.IMMUNITY_DEVIL)
		{
			ZGPlayer.player.SetBuff(_currentBuff);
		}
		else if (_currentBuff < PLAYER_BUFF.REVERSE)
		{
			ZGPlayer.player.SetBuff(_currentBuff);
		}
		
		Destroy(this.gameObject);
	}
}
