/*
 * Drives one in-game info panel through static calls on the instance that Awake records. Start
 * hides the panel, and OnOpenUI and OnCloseUI toggle it together with the coin object. Refresh
 * reads the current ZGPlayer to fill level, ATT value, their sum, score, best, coin total and the
 * two sprite names. Score, best and coin text is also copied into ZGUIManager's replay screen when
 * that manager exists. DailyQuestRefresh opens or closes the quest notice depending on whether an
 * accepted quest code is set.
 */
using UnityEngine;

public class ZGPlayerInfoUi : MonoBehaviour {

	public UILabel _weaponValueLabel;
	public UILabel _totalValueLabel;
	public UILabel _levelValueLabel;

	public UILabel _scroeLabel;
	public UILabel _bestLabel;
	public UILabel _coinLabel;

	public UISprite _weaponSprite;
	public UISprite _characterSprite;

	public GameObject _coinObject;

	public ZGDaliyQuestNotify _DaliyQuestNofity;

	/// <summary>
	/// Set by the latest Awake; every static method depends on it. While it is null,
	/// DailyQuestRefresh silently does nothing and the others log an error.
	/// </summary>
	private static ZGPlayerInfoUi _instance = null;

	private void Awake()
	{
		_instance = this;
	}

	private void Start()
	{
		OnCloseUI();
	}

	public static void OnOpenUI()
	{
		if(_instance == null)
		{
			ZGLog.LogError(" ZGPlayerInfoUI Instance is null");
		}
		else
		{
			_instance.gameObject.SetActive(true);

			_instance._coinObject.SetActive(true);
		}
	}

	public static void OnCloseUI()
	{
		if(_instance == null)
		{
			ZGLog.LogError(" ZGPlayerInfoUI Instance is null");
		}
		else
		{
			_instance.gameObject.SetActive(false);
			
			_instance._coinObject.SetActive(false);
		}
	}

	public static void Refresh()
	{
		if(_instance == null)
		{
			ZGLog.LogError(" ZGPlayerInfoUI Instance is null");

			return;
		}

		ZGPlayer player = ZGPlayer.player;

		if(player == null)
		{
			ZGLog.LogError(" ZGPlayerInfoUI player is null");

			return;
		}

		int level = player._playerData.LEVEL;
		int att = player._playerData.ATT;
		

		_instance.SetAttack(level,  att);

		// Score is the distance along z, truncated toward zero by the int cast: z = 42.9 gives 42.
		int score = (int)player.cachedTransform.position.z;

		// A player in the DROP_DIE state shows one less, so the same z of 42.9 reads 41.
		if(player._charaterType == CHARACTER_STATE_TYPE.DROP_DIE)
		{
			score--;
		}

		_instance.SetScroe( score );

		int best = ZGPlayerData._best;

		// The shown best is the larger of the stored best and this score; ZGPlayerData._best
		// itself is not changed here. With a stored best of 30 and a score of 41 the label shows
		// 41.
		if( score > ZGPlayerData._best )
		{
			best = score;
		}
		else
		{
			best = ZGPlayerData._best;
		}

		_instance.SetBest( best );

		// Saved coins plus the coins the player holds now, e.g. 500 + 12 shows 513.
		int coin = ZGPlayerData._coin + player._coin;

		_instance.SetCoin( coin );

		// The weapon sprite name is built by passing NUMBER, "." and NAME to ZGLog.Msg.
		string weaponName = ZGLog.Msg(player._playerWeaponData.NUMBER.ToString(),
                                     ".",
		                              player._playerWeaponData.NAME);

		_instance.SetWeapon(weaponName);

		_instance.SetCharacter(player._playerData.NAME);
	}

	//퀘스트를 갱신한다.
	public static void DailyQuestRefresh()
	{
		if(_instance != null)
		{
			if(string.IsNullOrEmpty(ZGExcelLoader_DailyQuest.AcceptCode))
			{
				_instance._DaliyQuestNofity.OnClose();
			}
			else
			{
				_instance._DaliyQuestNofity.OnOpen(ZGExcelLoader_DailyQuest.AcceptCode);
			}
        }
	}

	private void SetAttack(int level, int att)
	{
		if(_weaponValueLabel != null)
		{
			_weaponValueLabel.text = att.ToString();
		}
		else
		{
			_weaponValueLabel.text = string.Empty;
		}

		if(_levelValueLabel != null)
		{
			_levelValueLabel.text = level.ToString();
		}
		else
		{
			_levelValueLabel.text = level.ToString();
		}

		SetTotalAtt(level, att);
	}

	private void SetTotalAtt(int level, int att)
	{
		if(_totalValueLabel != null)
		{
			// Total is level plus ATT value, e.g. level 5 and ATT 12 show 17.
			_totalValueLabel.text = (level + att).ToString();
		}
		else
		{
			_totalValueLabel.text = string.Empty;
		}
	}

	private void SetScroe(int score)
	{
		if(_scroeLabel != null)
		{
			_scroeLabel.text = score.ToString();
		}
		else
		{
			_scroeLabel.text = string.Empty;
		}

		if(ZGUIManager._instance != null)
		{
			// The replay screen copies the label text just set, so both show the same value.
			ZGUIManager._instance._rePlay._score.text = _scroeLabel.text;
		}
	}

	private void SetBest(int score)
	{
		if(_bestLabel != null)
		{
			_bestLabel.text = score.ToString();
		}
		else
		{
			_bestLabel.text = string.Empty;
		}

		if(ZGUIManager._instance != null)
		{
			ZGUIManager._instance._rePlay._best.text = _bestLabel.text;
		}
	}

	private void SetCoin(int coin)
	{
		if(_coinLabel != null)
		{
			_coinLabel.text = coin.ToString();
		}
		else
		{
			_coinLabel.text = string.Empty;
		}

		if(ZGUIManager._instance != null)
		{
			ZGUIManager._instance._rePlay._coin.text = _coinLabel.text;

			// The gamble UI's coin label is kept in step with the same text.
			ZGUIManager._instance._rePlay._gambleUI._coinLabel.text = _coinLabel.text;
		}
	}

	public void SetCharacter(string spriteName)
	{
		if(_characterSprite != null)
		{
			_characterSprite.spriteName = spriteName;
			_characterSprite.MakePixelPerfect();

			// The scale is set after MakePixelPerfect, so this fixed 7x enlargement is what
			// remains; the weapon sprite uses 15 the same way.
			_characterSprite.cachedTransform.localScale = new Vector2(7, 7);
		}
	}

	public void SetWeapon(string spriteName)
	{
		if(_weaponSprite != null) 
		{
			_weaponSprite.spriteName = spriteName;
			_weaponSprite.MakePixelPerfect();

			_weaponSprite.cachedTransform.localScale = new Vector2(15, 15);
	
		}
	}

}
