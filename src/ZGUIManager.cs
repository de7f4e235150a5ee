/*
 * Acts as the scene-wide hub for the menu and in-game UI. Awake stores the instance in a static
 * field, so static helpers elsewhere can reach popups, the loading spinner and the purchase flows
 * through it. A static stack of close actions lets the Escape key in LateUpdate close the most
 * recently opened panel first, and when the stack is empty it opens a close-game popup instead.
 * Startup runs in two steps: Awake starts the version-check coroutine, which chooses between the
 * update popup, notices and login reward, and Start waits one frame before Init wires up the
 * camera, gameplay and menu groups.
 */
using API23ADs;
using Boomlagoon.JSON;
using CodeStage.AntiCheat.ObscuredTypes;
using Soomla.Profile;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZGUIManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake. The static helpers test it for null, so calls made while no instance exists do
	/// nothing.
	/// </summary>
	public static ZGUIManager _instance = null;

	public GameObject _loadingObject;

	public ZGGamePlay _zgGamePlay;

	public GameObject _gamePlayInput;

	public MainMenuCameraAction _followCamera;

	public Camera _uiCamera;

	public GameObject[] _mainMenuGroupGroup;

	public MainMenuButton[] _buttons;

	public ZGMenuProc_Change _changeProc;

	public ZGMenuProc_Pause _pauseProc;

	public ZGMenuProc_Option _optionProc;

	public ZGMenuProc_Achivement _achiveProc;

	public ZGMenuProc_Rank _rankProc;

	public ZGMenuProc_RePlay _rePlay;

	public ZGMenuProc_Versioin _versionProc;

	public GameObject _mainMenuFreeCoin;

	public GameObject _InternetConnectObject;

	public GameObject _touchGroup;

	public GameObject _touchLeft;

	public GameObject _touchRight;

	public GameObject _mainMenu;

	public ZGCountryCodeUI _countryUI;

	public ZGErrorPopup _errorPopup;

	public ZGYesOrNoPopup _yesOrNoPopup;

	public GameObject _totalRankButton;

	public GameObject _weekRankButton;

	public GameObject _honorButton;

	public ZGWeekRankPresent _presentPopup;

	public GameObject _revivePopup;

	public GameObject _newUserCoinObj;

	public ZGBuffShopUI _buffShopUI;

	public Transform _actionCoinLabel;

	public UISprite _buyCharacterEffectSprite;

	public GameObject _buyCharacterEffectObject;

	public ZGTalkUI _talkUI;

	public ZGQuestPopup _questPopup;

	public ZGGiftCoinNPCLabel _giftCoinNPCLabel;

	public ZG1758EventNotify _eventNotify;

	/// <summary>
	/// Filled by Notifyto1758 with one entry per element of the notice array. It stays unchanged if
	/// the request fails or the array is empty.
	/// </summary>
	private ZG1758EventNotifyData[] _1758notifyItem;

	public ZGMailBox _mailBox;

	public GameObject _newMailBoxOBJ;

	public ZGTakeCharacterUI _characterGroup;

	public ZGFBPopup _FBpopup;

	/// <summary>
	/// Close actions in last-in, first-out order. Openers push with SetEscapeObject, and close
	/// handlers remove their own entry with PopEscapeObject, so closing by button does not leave a
	/// stale action for Escape. The field is static, so it is not tied to one instance.
	/// </summary>
	public static Stack<Action> _escapeObjectFunction = new Stack<Action>();

	/// <summary>
	/// If any of these objects is active when the app is paused, OnApplicationPause returns before
	/// it pauses gameplay or closes the buff shop.
	/// </summary>
	public GameObject[] _checkedApplicationPauseObject;

	public tag1758OBTPopup _1758obtPopup;

	public ZGClosePopup _closePopup;

	public UISprite _EMail_Check_Line_Sprite;

	public ZGFBSwingSlot _fbSwingSlot;

	public GameObject _couponUIObj;

	public ZGLoginRewardUI _loginRewardUI;

	public ZGHeartUI _heartUI;

	public ZGHeartShopUI _heartShopUI;

	public ZGNpcNameManager _npcNameMgr;

	public ZGBossKillEffect _bossKillEffect;

	public ZGStartPackageUI _packageUI;

	/// <summary>
	/// Its packet type is set in Start. Clk_AhivementReward sends it.
	/// </summary>
	private ZGPacket_SetUserInfo _serverUpload = new ZGPacket_SetUserInfo();

	private void Awake()
	{
		ZGUIManager._instance = this;
		// The offline marker is shown exactly when reachability is NotReachable. LateUpdate
		// repeats this check every frame.
		this._InternetConnectObject.SetActive(Application.internetReachability == NetworkReachability.NotReachable);
		if (this._touchGroup != null)
		{
			this._touchGroup.SetActive(false);
		}
		// The version check starts in Awake, so polling of ZGVersion.IsLoaded begins before
		// Start's one-frame wait.
		base.StartCoroutine(this.VersionCheck());
		ZGBuffShopUI.MakeData();
	}

	private void Update()
	{
	}

	public static void SetEscapeObject(Action close)
	{
		// Pushing the same action twice leaves two entries, so Escape would run it twice unless
		// the other entry is popped.
		ZGUIManager._escapeObjectFunction.Push(close);
	}

	/// <summary>
	/// Delegate equality compares target and method, so a fresh Action built from the same method
	/// matches the one pushed earlier. The topmost matching entry is removed, wherever it sits in
	/// the stack.
	/// </summary>
	public static void PopEscapeObject(Action close)
	{
		if (ZGUIManager._escapeObjectFunction.Contains(close))
		{
			// Enumerating a Stack yields the top entry first. After the removal, the list is
			// reversed because the Stack constructor pushes items in list order, which puts the
			// last item on top. Example: top-to-bottom C,B,A; removing B gives [C,A]; reversing
			// gives [A,C]; the new stack has C on top again.
			List<Action> list = new List<Action>(ZGUIManager._escapeObjectFunction);
			list.Remove(close);
			list.Reverse();
			ZGUIManager._escapeObjectFunction = new Stack<Action>(list);
		}
	}

	/// <summary>
	/// If the instance or the popup is missing, nothing opens and the next callback is never
	/// invoked.
	/// </summary>
	public static void OpenErrorPopup(string text, Action next)
	{
		if (ZGUIManager._instance != null && ZGUIManager._instance._errorPopup != null)
		{
			ZGUIManager._instance._errorPopup.Open(text, next);
		}
	}

	public static void OpenYesNoPopup(string text, Action yes, Action no)
	{
		if (ZGUIManager._instance != null && ZGUIManager._instance._yesOrNoPopup != null)
		{
			ZGUIManager._instance._yesOrNoPopup.Open(text, yes, no);
		}
	}

	private IEnumerator VersionCheck()
	{
		// Waits one frame at a time with no timeout. Until the version data loads, nothing below
		// runs.
		while (!ZGVersion.IsLoaded)
		{
			yield return null;
		}
		bool check = ZGVersion.IsUpdate;
		yield return null;
        // For the bundle version matched here, the open-beta start and end flags take priority.
        // The popup opens and the coroutine stops, so no update check, notice, reward or package
        // check happens.
        if (ZGVersion._bundleVersion.Equals("1.10"))
        {
            if (ZGWWW._isOBStart)
            {
                _1758obtPopup.OnOpen("ID_OBTSRT_POPUP", true);
                yield break;
            }
            else if (ZGWWW._isOBEnd)
            {
                _1758obtPopup.OnOpen("ID_OBTEND_POPUP", false);
                yield break;
            }
        }
		if (ZGVersion.IsUpdate)
		{
			this._versionProc.Open();
		}
		else
		{
			// The notice response goes to OnOpenNotify, which ignores the JSON and opens the
			// notice UI.
			ZGWWW.Connect(ZGWWW._notifyData);
			ZGWWW._notifyData._serverReceive = new ZGServerReceive(ZGUIManager.OnOpenNotify);
			this._newUserCoinObj.SetActive(ZGPacket_EVENT_2.EventPlay);
			// The "fb" DB flag chooses between fetching external notices and auto-opening the
			// login reward. Only one of the two runs.
			if (ZGDBInfoDataClass.GetData("fb").Equals("ON"))
			{
				base.StartCoroutine(this.Notifyto1758());
			}
			else
			{
				this._loginRewardUI.OnAutoOpen();
			}
			// The start-package check runs whenever no update is required, whatever the flag says.
			base.StartCoroutine(this._packageUI.CheckedStartPackage());
		}
	}

	private IEnumerator Notifyto1758()
	{
		yield return null;
		string URL = string.Format("http://api.publisher.example/memberCenterServiceForSDK/Ann/GetSimpleAnns?gameid={0}", "GAME_ID_PLACEHOLDER");
		WWW W = new WWW(URL);
		yield return W;
		// Any error skips everything below silently, with no retry.
		if (string.IsNullOrEmpty(W.error))
		{
			// Expects a top-level array of objects with these four string keys. Make is called
			// only when at least one entry exists.
			JSONArray notices = JSONArray.Parse(W.text);
			if (notices != null && notices.Length > 0)
			{
				this._1758notifyItem = new ZG1758EventNotifyData[notices.Length];
				for (int i = 0; i < notices.Length; i++)
				{
					this._1758notifyItem[i] = new ZG1758EventNotifyData();
					this._1758notifyItem[i].AnnImg = notices[i].Obj.GetString("AnnImg");
					this._1758notifyItem[i].AnnUrl = notices[i].Obj.GetString("AnnUrl");
					this._1758notifyItem[i].webSiteUrl = notices[i].Obj.GetString("webSiteUrl");
					this._1758notifyItem[i].AnnSubject = notices[i].Obj.GetString("AnnSubject");
				}
				this._eventNotify.Make(this._1758notifyItem);
			}
		}
	}

	private void LateUpdate()
	{
		this._InternetConnectObject.SetActive(Application.internetReachability == NetworkReachability.NotReachable);
		// When offline, the spinner is forced off so a pending request does not block the screen.
		// A running CheckedTimeLoading can still turn it back on when its delay ends.
		if (this._loadingObject.activeSelf && Application.internetReachability == NetworkReachability.NotReachable)
		{
			this._loadingObject.gameObject.SetActive(false);
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// The action is popped before it runs. A handler that also calls PopEscapeObject on
			// itself then finds no entry, unless it had been pushed twice.
			if (ZGUIManager._escapeObjectFunction.Count > 0)
			{
				Action action = ZGUIManager._escapeObjectFunction.Pop();
				action();
			}
			else if (!this._1758obtPopup._Group.activeSelf)
			{
				this._closePopup.OnOpen();
			}
		}
		// In HITMODE the touch hints are destroyed. Repeating this each frame is harmless because
		// TouchDestory nulls the field after the first call.
		if (ZGGamePlay.GameMode == GAME_MODE.HITMODE)
		{
			ZGUIManager.TouchDestory();
		}
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			for (int i = 0; i < this._checkedApplicationPauseObject.Length; i++)
			{
				if (this._checkedApplicationPauseObject[i].activeSelf)
				{
					return;
				}
			}
			// Gameplay pauses only if the main menu is hidden, the player is alive and the
			// player's z position is above 0.
			if (!this._mainMenu.activeSelf && ZGPlayer.player._charaterType == CHARACTER_STATE_TYPE.LIFE && ZGPlayer.player.cachedTransform.position.z > 0f)
			{
				this._pauseProc.Open();
			}
			if (this._buffShopUI._shop.activeSelf)
			{
				this.Clk_CloseBuffShop();
			}
		}
	}

	/// <summary>
	/// The field is nulled after Destroy, so later calls and StartGamePlay skip the touch group.
	/// Nothing here creates it again.
	/// </summary>
	public static void TouchDestory()
	{
		if (ZGUIManager._instance != null)
		{
			if (ZGUIManager._instance._touchGroup != null)
			{
				UnityEngine.Object.Destroy(ZGUIManager._instance._touchGroup);
			}
			ZGUIManager._instance._touchGroup = null;
		}
	}

	/// <summary>
	/// isLoading with force false shows the spinner only after the delay in CheckedTimeLoading. If
	/// Loading(false) comes first, the spinner never appears.
	/// </summary>
	public static void Loading(bool isLoading, bool force = false)
	{
		if (ZGUIManager._instance != null)
		{
			if (isLoading)
			{
				ZGUIManager._instance.CheckedLoading(force);
			}
			else
			{
				ZGUIManager._instance.StopLoading();
			}
		}
	}

	private void CheckedLoading(bool force)
	{
		if (!force)
		{
			// Unity's StopCoroutine(string) stops only coroutines started by name, so both calls
			// use the string. Restarting this way resets the 2-second timer.
			base.StopCoroutine("CheckedTimeLoading");
			base.StartCoroutine("CheckedTimeLoading");
		}
		else
		{
			// Forced mode cancels any pending timer and shows the spinner immediately.
			base.StopCoroutine("CheckedTimeLoading");
			this._loadingObject.SetActive(true);
		}
	}

	private void StopLoading()
	{
		base.StopCoroutine("CheckedTimeLoading");
		ZGUIManager._instance._loadingObject.SetActive(false);
	}

	private IEnumerator CheckedTimeLoading()
	{
		// Uses unscaledDeltaTime, so the delay still passes while Time.timeScale is 0. At 60 fps,
		// about 120 frames pass before the spinner shows.
		float time = 0f;
		while (time < 2f)
		{
			time += Time.unscaledDeltaTime;
			yield return null;
		}
		time = 0f;
		this._loadingObject.SetActive(true);
	}

	/// <summary>
	/// Sets the packet type at once. Init runs one frame later.
	/// </summary>
	private IEnumerator Start()
	{
		this._serverUpload._packetType = SERVER_PACKET.SET_USER_INFO;
		yield return null;
		this.Init();
	}

	/// <summary>
	/// Each link is checked separately. A missing link is logged and skipped, and the remaining
	/// steps still run. StartGamePlay undoes these steps: camera stop, menus hidden, input shown,
	/// buttons set to true.
	/// </summary>
	private void Init()
	{
		if (this._followCamera != null)
		{
			this._followCamera.Play(this);
		}
		else
		{
			ZGLog.LogError("Link Error > ZGUIManager :_followCamera");
		}
		if (this._gamePlayInput != null)
		{
			this._gamePlayInput.SetActive(false);
		}
		else
		{
			ZGLog.LogError("Link Error > ZGUIManager :_gamePlayInput");
		}
		if (this._zgGamePlay != null)
		{
			this._zgGamePlay.Play();
		}
		else
		{
			ZGLog.LogError("Link Error > ZGUIManager :_zgGamePlay");
		}
		if (this._mainMenuGroupGroup != null)
		{
			for (int i = 0; i < this._mainMenuGroupGroup.Length; i++)
			{
				this._mainMenuGroupGroup[i].SetActive(true);
			}
		}
		else
		{
			ZGLog.LogError("Link Error > ZGUIManager :_mainMenuGroupGroup");
		}
		ZGBackGroundMap.Init();
		ZGGamePlay.OnChangeButtonState(false);
	}

	/// <summary>
	/// Returning to the main menu reruns the full Init sequence.
	/// </summary>
	public void MainMenuPlay()
	{
		this.Init();
	}

	public void StartGamePlay()
	{
		if (this._followCamera != null)
		{
			this._followCamera.Stop(this);
		}
		else
		{
			ZGLog.LogError("Link Error > ZGUIManager :_followCamera");
		}
		if (this._mainMenuGroupGroup != null)
		{
			for (int i = 0; i < this._mainMenuGroupGroup.Length; i++)
			{
				this._mainMenuGroupGroup[i].SetActive(false);
			}
		}
		else
		{
			ZGLog.LogError("Link Error > ZGUIManager :_mainMenuGroupGroup");
		}
		if (this._gamePlayInput != null)
		{
			this._gamePlayInput.SetActive(true);
		}
		else
		{
			ZGLog.LogError("Link Error > ZGUIManager :_gamePlayInput");
		}
		ZGPlayerInfoUi.OnOpenUI();
		ZGGamePlay.OnChangeButtonState(true);
		// In the tutorial, the touch group is shown and each side's hint follows the current
		// block. Otherwise the group is destroyed for good.
		if (ZGPlayer.tutorialPlay)
		{
			if (this._touchGroup != null)
			{
				this._touchGroup.SetActive(true);
			}
			if (ZGUIManager._instance._touchGroup != null)
			{
				ZGUIManager.SetTouchObject(ZGBlockManager._currentBlock._leftScript, this._touchLeft);
				ZGUIManager.SetTouchObject(ZGBlockManager._currentBlock._rightScript, this._touchRight);
			}
		}
		else
		{
			ZGUIManager.TouchDestory();
		}
	}

	/// <summary>
	/// A hint is visible only for a TOWN block with no monster on it.
	/// </summary>
	public static void SetTouchObject(ZGBlock block, GameObject targetObj)
	{
		if (block._blockType == BLOCK_TYPE.TOWN && block._monsterTRS == null)
		{
			targetObj.SetActive(true);
		}
		else
		{
			targetObj.SetActive(false);
		}
	}

	public static void PlayerDiePopupCall()
	{
		// The score is the decrypted z coordinate of the saved block, truncated to int. For
		// example, 123.9 becomes 123. The leaderboard callback is optional.
		int score = (int)ObscuredFloat.Decrypt(ZGBlockManager._saveBlock._encryptZ);
		if (FuncManager.OnLeaderBoard != null)
		{
			FuncManager.OnLeaderBoard(ZGGamePlay.GameMode, score);
		}
		if (ZGUIManager._instance != null)
		{
			ZGUIManager._instance.DiePopupcall();
		}
	}

	public void DiePopupcall()
	{
		this._rePlay.Open();
	}

	public void CLk_Pause()
	{
		this._pauseProc.Open();
	}

	public void CLk_ClosePause()
	{
		this._pauseProc.Close();
	}

	public void Clk_ShopOpen()
	{
		// The open type is set before ShopOpen so the shop knows it was opened from the button.
		this._changeProc.OPEN_TYPE = ZGMenuProc_Change.SHOP_OPEN_TYPE.BUTTON;
		this._changeProc.ShopOpen();
	}

	public void Clk_ShopClose()
	{
		this._changeProc.ShopClose();
	}

	public void dClk_AchivementClose()
	{
		this._achiveProc.Close();
	}

	public void Clk__mailBox()
	{
		this._mailBox.OnOpenMailBox(ZGMailBox.MailBoxDrawType.P);
	}

	public void Clk_mailBox_FB()
	{
		this._mailBox.OnOpenMailBox(ZGMailBox.MailBoxDrawType.F);
	}

	public void Clk_mailBox_Reword()
	{
		this._mailBox.OnOpenMailBox(ZGMailBox.MailBoxDrawType.R);
	}

	public void Clk_SocialAchivement()
	{
        // If the user is not signed in, sign-in runs first. The UI shows and the "CancelSocial"
        // pref is deleted only on success; on failure nothing happens.
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate(delegate(bool success)
            {
                if (success)
                {
                    Social.ShowAchievementsUI();
                    PlayerPrefs.DeleteKey("CancelSocial");
                }
            });
        }
        else
        {
            Social.ShowAchievementsUI();
        }
    }

	public void Clk_SocialLeaderBoard()
	{
        // Same sign-in-first flow as the achievements button, but it shows the leaderboard.
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate(delegate(bool success)
            {
                if (success)
                {
                    Social.ShowLeaderboardUI();
                    PlayerPrefs.DeleteKey("CancelSocial");
                }
            });
        }
        else
        {
            Social.ShowLeaderboardUI();
        }
    }

	public void Clk_ReadyCharacter()
	{
		// Nothing happens if no slot is selected.
		if (this._changeProc._clickSlot != null)
		{
			this._changeProc.Close();
			// Reinitialises the player with the selected knight, keeping the current weapon and
			// position. It then saves the knight code and uploads user info before gameplay
			// restarts.
			ZGPlayer.player.Init(this._changeProc._clickSlot._knightData, ZGPlayer.player._playerWeaponData, ZGPlayer.player.cachedTransform.position);
			ZGPlayerData._last_knight = this._changeProc._clickSlot._knightData.CODE;
			ZGWWW.Connect(ZGPlayer.player._setuserInfo);
			ZGSoundMgr.PlaySound("click_2");
			ZGGamePlay.INSTANCE.Play();
		}
	}

	/// <summary>
	/// Success callback for coin-pack purchases. It relies on Clk_BuyCharacter having set the
	/// analytics category and action before the purchase.
	/// </summary>
	private void OpenBuyCompletePopup()
	{
		ZGUIManager._instance.Clk__mailBox();
		this._changeProc.ShopClose();
		FuncManager.Analystic();
		if (AnalysticInfo.category == AnalysticInfo.Category.InApp && AnalysticInfo.action != AnalysticInfo.Action.None)
		{
			Dictionary<string, string> eventValues = new Dictionary<string, string>();
			eventValues.Add("af_quantity", "1");
			AppsFlyer.trackRichEvent(AnalysticInfo.action.ToString(), eventValues);
		}
		// An empty afEvent2 means the first-payment event has not been sent. Setting it and saving
		// it to PlayerPrefs makes this event fire once.
		if (string.IsNullOrEmpty(ZGAppsflyer.instance.afEvent2))
		{
			ZGAppsflyer.instance.afEvent2 = "Y";
			Dictionary<string, string> firstPaymentValues = new Dictionary<string, string>();
			firstPaymentValues.Add("af_quantity", "1");
			AppsFlyer.trackRichEvent("The First Payment", firstPaymentValues);
			PlayerPrefs.SetString("AppsFlyerEvent2", "Y");
		}
	}

	/// <summary>
	/// Success callback for the buff purchase. It turns on the double-coin buff and reopens the
	/// change menu.
	/// </summary>
	public void OpenBuyCompletePopupBuff()
	{
		ZGPlayerData._isCoinDoubleBuff = true;
		this._changeProc.Open();
		FuncManager.Analystic();
	}

	private void TestDebugError()
	{
		Debug.LogError("Purchase Error");
	}

	public void Clk_BuyCharacter()
	{
		// Buying requires a stored login ID. Without one, social login starts and the purchase is
		// dropped, so the user must tap again.
		string @string = EncryptedPlayerPrefs.GetString("LOGIN_ID");
		if (string.IsNullOrEmpty(@string))
		{
			FuncManager.SocialLogin();
			return;
		}
		AnalysticInfo.category = AnalysticInfo.Category.InApp;
        // Store-bought attributes map to a product ID and an analytics value. Every other
        // attribute falls to default, which spends in-game coins.
        switch (_changeProc._clickSlot._knightData.ATTRIBUTE)
        {
            case KNIGHT_ATTRIBUTE.COIN1758_900:
                AnalysticInfo.action = AnalysticInfo.Action.com_ixdeza_rol_30;
                AnalysticInfo.label = AnalysticInfo.Label.None;
                AnalysticInfo.value = 900f;
                ZG1758IAB.Purchase("com.ixdeza.rol.30", new Action(this.OpenBuyCompletePopup), new Action(this.TestDebugError));
                break;
            case KNIGHT_ATTRIBUTE.COIN1758_4500:
                AnalysticInfo.action = AnalysticInfo.Action.com_ixdeza_rol_150;
                AnalysticInfo.label = AnalysticInfo.Label.None;
                AnalysticInfo.value = 4500f;
                ZG1758IAB.Purchase("com.ixdeza.rol.150", new Action(this.OpenBuyCompletePopup), new Action(this.TestDebugError));
                break;
            case KNIGHT_ATTRIBUTE.COIN1758_9800:
                AnalysticInfo.action = AnalysticInfo.Action.com_ixdeza_rol_300;
                AnalysticInfo.label = AnalysticInfo.Label.None;
                AnalysticInfo.value = 9800f;
                ZG1758IAB.Purchase("com.ixdeza.rol.300", new Action(this.OpenBuyCompletePopup), new Action(this.TestDebugError));
                break;
            case KNIGHT_ATTRIBUTE.COIN1758_15000:
                AnalysticInfo.action = AnalysticInfo.Action.com_ixdeza_rol_450;
                AnalysticInfo.label = AnalysticInfo.Label.None;
                AnalysticInfo.value = 15000f;
                ZG1758IAB.Purchase("com.ixdeza.rol.450", new Action(this.OpenBuyCompletePopup), new Action(this.TestDebugError));
                break;
            case KNIGHT_ATTRIBUTE.COIN1758_30000:
                AnalysticInfo.action = AnalysticInfo.Action.com_ixdeza_rol_890;
                AnalysticInfo.label = AnalysticInfo.Label.None;
                AnalysticInfo.value = 30000f;
                ZG1758IAB.Purchase("com.ixdeza.rol.890", new Action(this.OpenBuyCompletePopup), new Action(this.TestDebugError));
                break;
            case KNIGHT_ATTRIBUTE.COIN1758_50700:
                AnalysticInfo.action = AnalysticInfo.Action.com_ixdeza_rol_1490;
                AnalysticInfo.label = AnalysticInfo.Label.None;
                AnalysticInfo.value = 50700f;
                ZG1758IAB.Purchase("com.ixdeza.rol.1490", new Action(this.OpenBuyCompletePopup), new Action(this.TestDebugError));
                break;
            case KNIGHT_ATTRIBUTE.COIN1758_101000:
                AnalysticInfo.action = AnalysticInfo.Action.com_ixdeza_rol_2990;
                AnalysticInfo.label = AnalysticInfo.Label.None;
                AnalysticInfo.value = 101000f;
                ZG1758IAB.Purchase("com.ixdeza.rol.2990", new Action(this.OpenBuyCompletePopup), new Action(this.TestDebugError));
                break;
            case KNIGHT_ATTRIBUTE.BUFF:
                AnalysticInfo.action = AnalysticInfo.Action.com_ixdeza_rol_90;
                AnalysticInfo.label = AnalysticInfo.Label.None;
                AnalysticInfo.value = 0f;
                ZG1758IAB.Purchase("com.ixdeza.rol.90", new Action(this.OpenBuyCompletePopupBuff), new Action(this.TestDebugError));
                break;
            default:
                // A price of 0 or less does nothing. With too few coins, an error popup opens.
                // Otherwise the price is deducted first; for example, 1200 coins minus a price of
                // 1000 leaves 200.
                if (this._changeProc._clickSlot._knightData.COIN > 0)
                {
                    if (ZGPlayerData._coin >= this._changeProc._clickSlot._knightData.COIN)
                    {
                        ZGPlayerData._coin -= this._changeProc._clickSlot._knightData.COIN;
                        ZGUIManager.BuyCharacter();
                        ZGPlayerInfoUi.Refresh();
                    }
                    else
                    {
                        ZGUIManager.OpenErrorPopup(ZGLocalize.Text("ID_NotEnoughCoin"), null);
                    }
                }
                break;
        }
	}

	public static void BuyCharacter()
	{
		// Requires the static instance and a selected slot. The refresh runs as the callback of
		// the ZGPincers animation on the slot box.
		ZGMenuProc_Change changeProc = ZGUIManager._instance._changeProc;
		if (changeProc != null)
		{
			changeProc._clickSlot.BuyCharacter();
			ZGSoundMgr.PlaySound("click_2");
			ZGPincers.Play(changeProc._clickSlot._box.cachedTransform, new ZGPincers.delegateVoidFunc(changeProc.ItemBuyRefresh));
		}
	}

	public static void BuyBuff()
	{
		ZGPlayerData._isCoinDoubleBuff = true;
		ZGWWW.Connect(ZGPlayer.player._setuserInfo);
		ZGUIManager._instance._changeProc.ItemBuyRefresh();
	}

	/// <summary>
	/// Adds the coins, sets the bonus flag and uploads user info. It also stores the current time
	/// in ticks under COIN_BUY_DAY.
	/// </summary>
	public static void BuyCoin(int coin)
	{
		ZGPlayerData._coin += coin;
		ZGPlayerInfoUi.Refresh();
		ZGPlayerData._isBonusCoin = true;
		ZGWWW.Connect(ZGPlayer.player._setuserInfo);
		EncryptedPlayerPrefs.SetString("COIN_BUY_DAY", DateTime.Now.Ticks.ToString());
		ZGUIManager._instance._changeProc.ItemBuyRefresh();
	}

	/// <summary>
	/// Granted amounts come from the literals in these wrappers, not their names. For example,
	/// BuyCoin10000 adds 11000.
	/// </summary>
	public static void BuyCoin1000()
	{
		ZGUIManager.BuyCoin(1000);
	}

	public static void BuyCoin5000()
	{
		ZGUIManager.BuyCoin(5250);
	}

	public static void BuyCoin10000()
	{
		ZGUIManager.BuyCoin(11000);
	}

	public static void BuyCoin20000()
	{
		ZGUIManager.BuyCoin(24000);
	}

	public static void BuyCoin50000()
	{
		ZGUIManager.BuyCoin(65000);
	}

	public static void BuyCoin100000()
	{
		ZGUIManager.BuyCoin(145000);
	}

	/// <summary>
	/// Opens the character display for K056, adds 7200 coins and records the knight. BuyNewBie2
	/// does the same with K057 and 20000 coins, but without the display. Neither of them uploads
	/// user info, unlike BuyCoin.
	/// </summary>
	public static void BuyNewBie1()
	{
		ZGUIManager._instance._characterGroup.Open("K056");
		ZGPlayerData._coin += 7200;
		ZGExcelData_Knight knight = new ZGExcelData_Knight();
		ZGDataContainer.GetKnightData("K056").Copy(knight);
		ZGPlayerData.BuyCharacter(knight);
		ZGPlayerInfoUi.Refresh();
		ZGUIManager._instance._changeProc.ItemBuyRefresh();
	}

	public static void BuyNewBie2()
	{
		ZGPlayerData._coin += 20000;
		ZGExcelData_Knight knight = new ZGExcelData_Knight();
		ZGDataContainer.GetKnightData("K057").Copy(knight);
		ZGPlayerData.BuyCharacter(knight);
		ZGPlayerInfoUi.Refresh();
		ZGUIManager._instance._changeProc.ItemBuyRefresh();
	}

	public void Clk_EnchantWeapon()
	{
		this._changeProc.EnchantWeapon();
		ZGSoundMgr.PlaySound("click_2");
	}

	public void Clk_ChangeSound()
	{
		// Flips the sound option, then reruns OpenProcess so the option panel reflects the new
		// state.
		ZGOPTION.SOUND = !ZGOPTION.SOUND;
		this._optionProc.OpenProcess();
		ZGSoundMgr.PlaySound("click_2");
	}

	public void Clk_Credit()
	{
		ZGSoundMgr.PlaySound("click_2");
		this._optionProc._creditObject.SetActive(true);
		this._optionProc._optionCloseObject.SetActive(false);
		// Registered so Escape can close the credits. Clk_CloseCredit pops this entry by delegate
		// equality when closed by button.
		ZGUIManager.SetEscapeObject(this.Clk_CloseCredit);
	}

	public void Clk_CloseCredit()
	{
		ZGUIManager.PopEscapeObject(this.Clk_CloseCredit);
		ZGSoundMgr.PlaySound("click_2");
		this._optionProc._creditObject.SetActive(false);
		this._optionProc._optionCloseObject.SetActive(true);
	}

	public void Clk_Help()
	{
		ZGSoundMgr.PlaySound("click_2");
		this._optionProc._helpObject.SetActive(true);
		this._optionProc._optionCloseObject.SetActive(false);
		// Same Escape registration as for the credits, paired with Clk_CloseHelp.
		ZGUIManager.SetEscapeObject(this.Clk_CloseHelp);
	}

	public void Clk_CloseHelp()
	{
		ZGUIManager.PopEscapeObject(this.Clk_CloseHelp);
		ZGSoundMgr.PlaySound("click_2");
		this._optionProc._helpObject.SetActive(false);
		this._optionProc._optionCloseObject.SetActive(true);
	}

	public void Clk_Help_Next()
	{
		ZGSoundMgr.PlaySound("click_2");
		this._optionProc.Next();
	}

	public void Clk_Help_Prev()
	{
		ZGSoundMgr.PlaySound("click_2");
		this._optionProc.Prev();
	}

	public void Clk_AhivementReward()
	{
		ZGWWW.Connect(this._serverUpload);
		ZGSoundMgr.PlaySound("click_2");
	}

	public void Clk_PauseOption()
	{
		this._optionProc.OpenInGameOption();
		ZGSoundMgr.PlaySound("click_2");
		ZGUIManager.SetEscapeObject(this._optionProc.CloseInGameOption);
	}

	public void Clk_ClosePauseOption()
	{
		this._optionProc.CloseInGameOption();
	}

	public void LogOut()
	{
		ZGLogin.LogOut();
		Application.Quit();
	}

	public void Clk_DieOption()
	{
		this._optionProc.OpenDiePopupOption();
		ZGSoundMgr.PlaySound("click_2");
		ZGUIManager.SetEscapeObject(this._optionProc.CloseDiepopupOption);
	}

	public void Clk_ReStart()
	{
		this._rePlay.RePlay();
	}

	public void Clk_FirstButton()
	{
		this._rePlay.FirstButton();
	}

	public void Clk_Gamble()
	{
		// The close action is pushed before the gamble UI opens.
		ZGUIManager.SetEscapeObject(this._rePlay._gambleUI.Clk_Close);
		this._rePlay.Gamble();
	}

	public bool CheckGetCoin()
	{
		return this._rePlay.CheckedGetCoin;
	}

	public void Clk_DieBTN_Coin()
	{
		this._rePlay.GetCoin();
	}

	public void Clk_DieBTN_Share()
	{
		this._rePlay.ShareScore();
	}

	public void Clk_DieBTN_Rank()
	{
		// Same login requirement as the purchase flow.
		string loginID = EncryptedPlayerPrefs.GetString("LOGIN_ID");
		if (string.IsNullOrEmpty(loginID))
		{
			FuncManager.SocialLogin();
			return;
		}
		this._rankProc.OpenDiePopupRank();
	}

	public void Clk_CloseRank()
	{
		// Pops and calls the close method that matches how the rank panel was opened. Any other
		// open type does nothing.
		if (this._rankProc._openType == OPTION_IN_TYPE.MAINMENU)
		{
			ZGUIManager.PopEscapeObject(this._rankProc.Close);
			this._rankProc.Close();
		}
		else if (this._rankProc._openType == OPTION_IN_TYPE.DIEPOPUP)
		{
			ZGUIManager.PopEscapeObject(this._rankProc.CloseDiepopupRank);
			this._rankProc.CloseDiepopupRank();
		}
	}

	public void CoinDraw(int coin)
	{
		ZGMenuProc_RePlay.GetCoinLabelDraw(this._rePlay._firestBtnLabel._item.Label.cachedTransform, coin);
	}

	/// <summary>
	/// Returns true unconditionally.
	/// </summary>
	public static bool CoinBuyDay
	{
		get
		{
			return true;
		}
	}

	public void Clk_VersionUpdateOK()
	{
		if (this._versionProc != null)
		{
			this._versionProc.OK();
		}
	}

	public static void InitOpenCountry()
	{
		if (ZGUIManager._instance != null && ZGUIManager._instance._countryUI != null)
		{
			ZGUIManager._instance._countryUI.OnOpen();
		}
	}

	public void Clk_TotalRankPage()
	{
		if (this._rankProc != null)
		{
			this._rankProc.OpenTotalRank();
		}
	}

	public void Clk_WeeklyRankPage()
	{
		if (this._rankProc != null)
		{
			this._rankProc.OpenWeekRank();
		}
	}

	public void Clk_WeekTotalHonor()
	{
		if (this._rankProc != null)
		{
			this._rankProc.OpenHonor();
		}
	}

	public void Clk_Community()
	{
		if (FuncManager.googleAnalytics != null)
		{
			FuncManager.googleAnalytics.LogScreen("Community");
		}
		Application.OpenURL("https://www.facebook.com/examplegamepage");
	}

	public void Clk_Achivement()
	{
		this._achiveProc.OpenPlay();
	}

	public void Clk_LorvitorCrossMarketing()
	{
		Application.OpenURL("http://crossmarketing.example/redirect/?code=promo");
	}

	/// <summary>
	/// The JSON payload is ignored.
	/// </summary>
	public static void OnOpenNotify(JSONObject obj)
	{
		ZGNotifyUI.OnOpen();
	}

	public static void OnOpenBuffShopNPC()
	{
		if (ZGUIManager._instance != null)
		{
			ZGUIManager._instance._buffShopUI.OnOpen();
			// Pairs with Clk_CloseBuffShop, which removes this entry again.
			ZGUIManager.SetEscapeObject(ZGUIManager._instance.Clk_CloseBuffShop);
		}
	}

	public void Clk_CloseBuffShop()
	{
		// Pops itself first so the Escape stack stays consistent when closed by button.
		// OnApplicationPause also calls this.
		ZGUIManager.PopEscapeObject(this.Clk_CloseBuffShop);
		this._buffShopUI.CloseAction();
	}

	public void BuffShopClose()
	{
		this._buffShopUI.Close();
	}

	public void Clk_LimitEdition()
	{
		// With no limited-edition knight code, nothing is bought.
		if (string.IsNullOrEmpty(ZGPacket_GetLimitedEdition._knight_code))
		{
			return;
		}
		// Only a success callback is passed here.
		ZG1758IAB.Purchase(ZGPacket_GetLimitedEdition._sale_code, BuyLimitCharacter);
	}

	private void BuyLimitCharacter()
	{
		ZGExcelData_Knight knight = new ZGExcelData_Knight();
		ZGDataContainer.GetKnightData(ZGPacket_GetLimitedEdition._knight_code).Copy(knight);
		if (knight != null)
		{
			ZGPlayerData.BuyCharacter(knight);
			ZGWWW.Connect(ZGWWW._buyLimitEdition);
			this._buyCharacterEffectObject.SetActive(true);
			this._buyCharacterEffectSprite.spriteName = knight.NAME;
			// Decrements the remaining count. At zero the limited-edition data is reset through
			// Init, and the replay UI is refreshed in either case.
			ZGPacket_GetLimitedEdition._cnt--;
			if (ZGPacket_GetLimitedEdition._cnt <= 0)
			{
				ZGPacket_GetLimitedEdition.Init();
			}
			this._rePlay.SetLimitedEdition();
		}
	}

	public void Clk_1758ObtPopup()
	{
		if (this._1758obtPopup != null)
		{
			this._1758obtPopup.Clk_OK();
		}
		else
		{
			Debug.LogError("1758obtPopup is null");
		}
	}

	public static void OnFBSwingSlot(int score)
	{
		if (ZGUIManager._instance != null)
		{
			// The swing slot opens only in NORMAL mode.
			if (ZGGamePlay.GameMode == GAME_MODE.NORMAL)
			{
				ZGUIManager._instance._fbSwingSlot.OnOpen(score);
			}
		}
	}

	public static void OnFBSwingSlotInit()
	{
		if (ZGUIManager._instance != null)
		{
			ZGUIManager._instance._fbSwingSlot.Init();
		}
	}

	public void Clk_AngelRestore()
	{
	}
}
