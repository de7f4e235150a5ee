/*
 * Scene-wide game controller reached through static members: Awake stores the instance, and static
 * properties such as Player, BlockManager, Stage and GameMode read or change that instance's scene
 * objects. Play starts a run by setting normal input, stage 1 and its weather, then initializing
 * blocks, the player with its knight data, missiles, background, buttons and music. Static
 * delegate fields let outside code hook login, banner, purchase, store, share and screenshot
 * actions. LoginComplete advances login achievements before invoking CompleteLogin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using CodeStage.AntiCheat.ObscuredTypes;
public class ZGGamePlay : MonoBehaviour
{
    static ZGGamePlay _instance;
    public delegate void delegateVoidString(string loginID);
    public static delegateVoidString CompleteLogin;
    public delegate void delegateVoidStringString(string a, string b);
    public delegate void delegateVoidVoid();
    public static delegateVoidVoid ShowBanner;
    public delegate void delegateVoidint(int cash);
    public static delegateVoidint BuyCash;
    public static delegateVoidVoid OpenStore;
    public static delegateVoidVoid Share;
    public static delegateVoidVoid ScreenShot;
    public ZGPlayer _player;
    public GameObject _snowWeather;
    public GameObject _normalInput;
    public GameObject _hitInput;
    public ZGBlockManager _blockManager;

    static int _heartBuyCount;

    public List<GameObject> _gamePlayOnOffObj = new List<GameObject>();
    public GameObject _waveGroup;
    public GameObject _lavaGroup;
    public ZGCloudManager _cloudManager;
    static GAME_MODE _gameMode;

    public ZGMissileManager _missileManager;
    static int _stage = 1;

    public static ZGGamePlay INSTANCE
    {
        get { return _instance; }
    }

    /// <summary>
    /// Logs an error and returns null when no instance has run Awake yet.
    /// </summary>
    public static ZGPlayer Player
    {
        get
        {
            if (_instance != null)
            {
                return _instance._player;
            }

            ZGLog.LogError("ZGGamePlay instance is null !");
            return null;
        }
    }

    public static ZGBlockManager BlockManager
    {
        get
        {
            if (_instance != null)
            {
                return _instance._blockManager;
            }

            ZGLog.LogError("ZGGamePlay instance is null !");
            return null;
        }
    }

    public static int HeartBuyCount
    {
        get { return ObscuredInt.Decrypt(_heartBuyCount); }
        // The count is held encoded in a static field, and every Stage assignment resets it to 0.
        set { _heartBuyCount = ObscuredInt.Encrypt(value); }
    }

    public static int Stage
    {
        // Reads never return below 1, even before any stage has been set.
        get { return Mathf.Max(1, _stage); }
        set
        {
            HeartBuyCount = 0;
            int stageSlot = Get10StageOver(value);
            // Every weather object is switched off first, so at most one stage effect is active
            // after the switch below.
            _instance._cloudManager.Stop();
            _instance._snowWeather.SetActive(false);
            _instance._waveGroup.SetActive(false);
            _instance._lavaGroup.SetActive(false);
            
            // Weather is picked by position in a ten-stage cycle: 17 gives slot 7 and snow, 18
            // gives waves and 20 gives lava. Slots 3 to 6 stay clear, while 1, 2, 9 or any
            // unlisted value play clouds.
            switch (stageSlot)
            {
                case 1:
                case 2:
                default:
                    _instance._cloudManager.Play();
                    break;
                case 3:
                case 4:
                case 5:
                case 6:
                    break;
                case 7:
                    _instance._snowWeather.SetActive(true);
                    break;
                case 8:
                    _instance._waveGroup.SetActive(true);
                    break;
                case 10:
                    _instance._lavaGroup.SetActive(true);
                    break;
            }
            _stage = Mathf.Max(1, value);
        }
    }

    public static GAME_MODE GameMode
    {
        get { return _gameMode; }
        set
        {
            _gameMode = value;
            // Only NORMAL and HITMODE swap the two input objects. Any other mode is stored but
            // leaves both objects as they were.
            switch(_gameMode)
            {
                case GAME_MODE.NORMAL:
                    _instance._normalInput.SetActive(true);
                    _instance._hitInput.SetActive(false);
                    break;
                case GAME_MODE.HITMODE:
                    _instance._normalInput.SetActive(false);
                    _instance._hitInput.SetActive(true);
                    break;
            }
        }
    }

    #region Function

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Setting Stage to 1 resets heart purchases and weather before the player is shown. The knight
    /// record is looked up in the Knight table by the player's data CODE and passed with the
    /// player's weapon data to Init.
    /// </summary>
    public void Play()
    {
        GameMode = GAME_MODE.NORMAL;
        Stage = 1;
        _player.gameObject.SetActive(true);

        _blockManager.Init();
        ZGExcelData_Knight knightData = (ZGExcelData_Knight)ZGDataContainer.GetExcelData("Knight", _player._playerData.CODE);
        _player.Init(knightData, _player._playerWeaponData);
        // The fires of the last run go and the spawn loop waits again for the knight to leave z 0.
        _missileManager.Init();
        ZGBackGroundMap.Init();
        OnChangeButtonState(true);

        ZGSoundMgr.ChangeBGMSound("Title_village");
        ZGUIManager.OnFBSwingSlotInit();
    }

    /// <summary>
    /// obj is not read. Each LOGIN-type achievement has its quest count advanced once per call.
    /// </summary>
    public static void LoginComplete(JSONObject obj)
    {
        ZGExcelData_Achivement[] achievements = ZGDataContainer.GetAchivementsList();
        for (int i = 0; i < achievements.Length; ++i)
        {
            if (achievements[i].TYPE == ACHIVEMENT_TYPE.LOGIN)
                ZGPlayerData.AddQuestCnt(achievements[i]);
        }

        // The login is complete: FuncManager's hook sends its analytics events.
        if (CompleteLogin != null)
            CompleteLogin(EncryptedPlayerPrefs.GetString("LOGIN_ID"));
    }

    public static void OnChangeButtonState(bool isFlag)
    {
        if (_instance == null)
        {
            ZGLog.LogError("ZGGamePlay instance is null !");
            return;
        }

        // Null entries are skipped, so unassigned or destroyed slots do not stop the loop.
        for (int i = 0; i < _instance._gamePlayOnOffObj.Count; ++i)
        {
            if (_instance._gamePlayOnOffObj[i] != null)
                _instance._gamePlayOnOffObj[i].SetActive(isFlag);
        }

        // Only turning the objects on refreshes the replay's date time.
        if (isFlag)
            ZGUIManager._instance._rePlay.MakeDateTime();
    }
    #endregion

    #region Event
    /// <summary>
    /// obj is ignored. The work is deferred to a coroutine on the instance, so INSTANCE must exist
    /// when this runs.
    /// </summary>
    public static void GetHitModeTime(JSONObject obj)
    {
        INSTANCE.StartCoroutine(INSTANCE.CheckedScarecrowTalkUI());
    }
    #endregion

    #region IEnumerator
    IEnumerator CheckedScarecrowTalkUI()
    {
        // Polls once per frame until the scarecrow talk UI has an instance, then requests hit mode
        // data.
        while (ZGScarecrowTalkUI._instance == null)
        {
            yield return null;
        }
        ZGWWW.Connect(ZGWWW._getHitModeData);
    }
    #endregion

    #region Static Function
    /// <summary>
    /// Maps a stage to 1 through 10 within its ten-stage cycle: 23 gives 3, and 30 gives 10 rather
    /// than 0.
    /// </summary>
    public static int Get10StageOver(int stage)
    {
        if (stage % 10 == 0)
            return 10;
        return stage % 10;
    }
    #endregion
}
