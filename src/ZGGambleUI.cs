/*
 * Runs the coin gamble screen. Init resets it each time it is enabled. Clk_Normal or Clk_Premium
 * hands a box to ClkButton, which charges the price, records the tier in _isPremium and plays the
 * box. WhiteEffect fades a white overlay in over 0.8 seconds, and EndWhiteEffect then draws a
 * knight code for the recorded tier. A drawn knight is shown in the character group, bought and
 * put on the player, and setAniCheck restarts the box once that group closes.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
public class ZGGambleUI : MonoBehaviour
{
	const int encryptKey = 5863;
	/// <summary>
	/// Index 1 holds the English price art and index 0 the art for every other language; Init picks
	/// between them by ZGLocalize.MyLanguge.
	/// </summary>
	readonly string[] _normalSpriteName = {"TW_1500", "ENG_1500" };
	readonly string[] _premiumSpriteName = { "TW_15000", "ENG_15000" };
	public ZGGambleBoxLinker[] _linker;
	public GameObject _gambleObject;
	public ZGTakeCharacterUI _characterGroup;
	public UISprite _whiteColor;
	/// <summary>
	/// Box passed to the last WhiteEffect; EndWhiteEffect and setAniCheck restart its animation.
	/// </summary>
	ZGGambleBoxLinker _clickLinker;
	/// <summary>
	/// Tier of the last paid draw, set only when a charge succeeds; EndWhiteEffect uses it to pick
	/// the draw, the refund amount and the duplicate feedback type.
	/// </summary>
	bool _isPremium = false;
	public UILabel _coinLabel;
	public GameObject _popupPanel;
	public GameObject _limitedEditionButton;
	public UISprite _limitEditionSprite;
	/// <summary>
	/// Both prices stay encrypted with encryptKey and are decrypted only at the moment of a charge
	/// or a refund.
	/// </summary>
	private int NormalMoney = 0;
	private int PremiumMoney = 0;
	public UISprite _normalSprite;
	public UISprite _premiumSprite;

	void Awake()
	{
		NormalMoney = ObscuredInt.Encrypt(1500, encryptKey);
		PremiumMoney = ObscuredInt.Encrypt(15000, encryptKey);
	}

	void OnEnable()
	{
		Init();
	}

	public void Init()
	{
		if (FuncManager.googleAnalytics != null)
		{
			FuncManager.googleAnalytics.LogScreen("Gamble");
		}
		_whiteColor.alpha = 0f;
		_isPremium = false;

		for(int i=0; i<_linker.Length; i++)
		{
			_linker[i].Init(this);
		}
		Clk_LimitedEditionInfo_Close();
		// The limited edition art is shown only when a code is set and its knight data exists; a
		// set code with no data leaves the sprite as it was.
		if (string.IsNullOrEmpty(ZGPacket_GetLimitedEdition._knight_code) == false)
		{
			var data = ZGDataContainer.GetKnightData(ZGPacket_GetLimitedEdition._knight_code);
			if (data != null)
			{
				_limitEditionSprite.gameObject.SetActive(true);
				_limitEditionSprite.spriteName = data.NAME;
			}
		}
		else
		{
			_limitEditionSprite.gameObject.SetActive(false);
		}

		if(ZGLocalize.MyLanguge == SystemLanguage.English)
		{
			_normalSprite.spriteName = _normalSpriteName[1];
			_premiumSprite.spriteName = _premiumSpriteName[1];
		}
		else
		{
			_normalSprite.spriteName = _normalSpriteName[0];
			_premiumSprite.spriteName = _premiumSpriteName[0];
		}
	}
	
	public void Clk_Close()
	{
		// Undoes the animator speed of 0 that SetCharacter gives the player.
		ZGPlayer.player._animator.speed = 1f;
		ZGUIManager.PopEscapeObject(Clk_Close);
		_gambleObject.gameObject.SetActive(false);
	}

	public void Clk_Normal()
	{
		if(_linker[0]._isNotBuy){return;}
		ClkButton(_linker[0], false);
	}

	public void Clk_Premium()
	{
		if(_linker[1]._isNotBuy){return;}
		ClkButton(_linker[1], true);
	}

	void ClkButton(ZGGambleBoxLinker linker,bool isPremium)
	{
		if(linker._isNotBuy){return;}

		var value = isPremium ? ObscuredInt.Decrypt(PremiumMoney, encryptKey) : ObscuredInt.Decrypt(NormalMoney, encryptKey);
		// For example, 2000 coins buy a normal box and leave 500, while a premium box at 15000
		// opens the not-enough-coin popup and changes nothing.
		if(ZGPlayerData._coin >= value)
		{
			ZGPlayerData._coin -= value;
			_isPremium = isPremium;
			linker.Play();
			ZGPlayerInfoUi.Refresh();
			AnalysticInfo.category = AnalysticInfo.Category.Consumption;
            AnalysticInfo.action = AnalysticInfo.Action.Gamble;
            AnalysticInfo.label = (_isPremium) ? AnalysticInfo.Label.Premium : AnalysticInfo.Label.Normal;
			AnalysticInfo.value = value;
			FuncManager.Analystic();
		}
		else
		{
			ZGUIManager.OpenErrorPopup(ZGLocalize.Text("ID_NotEnoughCoin"), null);
		}
	}

	public void Clk_LimitedEditionInfo()
	{
		_popupPanel.SetActive(true);
	}

	public void Clk_LimitedEditionInfo_Close()
	{
		_popupPanel.SetActive(false);
	}

	public void OnOpen()
	{
		_gambleObject.gameObject.SetActive(true);
	}

	public void WhiteEffect(ZGGambleBoxLinker clickLinker)
	{
		TweenAlpha tween = TweenAlpha.Begin(_whiteColor.gameObject,0.8f,1f);
		// EndWhiteEffect is reached through this name, so renaming that method stops the draw from
		// running.
		tween.callWhenFinished = "EndWhiteEffect";
		tween.eventReceiver = gameObject;
		_clickLinker = clickLinker;

	}

	/// <summary>
	/// Called by name from the white-flash tween. An empty draw code logs the error, gives the
	/// coins spent back and restarts the box.
	/// </summary>
	void EndWhiteEffect()
	{
		_whiteColor.alpha = 0;
		string code = _isPremium ? ZGWWW._gambleData.PrimiumGamble() : ZGWWW._gambleData.NomralGamble();
		
		if(string.IsNullOrEmpty(code))
		{
			Debug.LogError("Code is null Error!!!!");
			ZGPlayerData._coin += ObscuredInt.Decrypt(_isPremium ? PremiumMoney : NormalMoney, encryptKey);
			ZGPlayerInfoUi.Refresh();
			_clickLinker.SetAniPlay();
			return;
		}

		var dbKnight = ZGDataContainer.GetKnightData(code);

		if(_characterGroup != null)
		{
			_characterGroup.Open(code);
		}	
		
		StartCoroutine(setAniCheck());

		// Ownership is checked before SetCharacter buys the knight, so this is true only for a
		// knight already held; the feedback coins are added by FeedbackCoinPopup when FeedBackCoin
		// calls it back.
		if(ZGPlayerData.IsinCharacter(code))
		{
            string gambleType = (_isPremium) ? "Premium" : "Normal";
            StartCoroutine(ZGWWW._gambleData.FeedBackCoin(gambleType, FeedbackCoinPopup));
		}

		SetCharacter(dbKnight);
	}

	void FeedbackCoinPopup(int coin)
	{
		ZGUIManager.OpenErrorPopup(string.Format(ZGLocalize.Text("ID_DUPLICATE_CHAR"),coin), null);
		ZGPlayerData._coin += coin;
		ZGPlayerInfoUi.Refresh();
	}

	public IEnumerator setAniCheck()
	{
		// Skips one frame so that the character group opened in EndWhiteEffect counts as active,
		// then waits until it is closed.
		yield return null;
		while(_characterGroup.gameObject.activeSelf)
		{
			yield return null;
		}
		
		if(_clickLinker != null)
		{
			_clickLinker.SetAniPlay();
		}
	}

	/// <summary>
	/// Sets the character.
	/// </summary>
	/// <param name="DBknight">DB knight excel data</param>
	public void SetCharacter(ZGExcelData_Knight DBknight)
	{
        if (DBknight != null)
        {
			var setKnight = new ZGExcelData_Knight();
			DBknight.Copy(setKnight);

            ZGPlayerData.BuyCharacter(setKnight);
			// GRADE is treated as 1-based here, so a knight of GRADE 3 passes 2 to
			// GambleAchivement.
			GambleAchivement(setKnight.GRADE-1);
            ZGPlayer.player.Init(setKnight, ZGPlayer.player._playerWeaponData, ZGPlayer.player.cachedTransform.position);
            
            // Keeps the player still behind the gamble screen until Clk_Close sets the speed back
            // to 1.
            ZGPlayer.player._animator.speed = 0f;
			ZGPlayerData._last_knight = setKnight.CODE;
			ZGWWW.Connect(ZGPlayer.player._setuserInfo);

			ZGExcelLoader_DailyQuest.QuestPlay(DALILYQUEST_TYPE.GAMBLE);
        }
	}

	void GambleAchivement(int grade)
	{
		string[] achievementCodes = 
		{
			"A028",
			"A029",
			"A030",
			"A031",
			"A032",
		};

		// Only values 1 to 5 pass, and each picks code grade-1. GRADE 3 gives 2 and
		// achievementCodes[1], while GRADE 1 gives 0 and no achievement.
		if(grade > achievementCodes.Length || grade <= 0)
			return;

		var achList = ZGDataContainer.GetAchivementsList();

		for(int i=0; i<achList.Length; i++)
		{
			// Every GAMBLE achievement with the matching code is passed to AddQuestCnt, not just
			// the first match.
			if(achList[i].TYPE == ACHIVEMENT_TYPE.GAMBLE && achList[i].CODE.Equals(achievementCodes[grade-1]))
			{
				ZGPlayerData.AddQuestCnt(achList[i]);
			}
		}
	}
}
