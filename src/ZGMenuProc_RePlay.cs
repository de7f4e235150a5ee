using UnityEngine;
using System;
using System.Globalization;
using Boomlagoon.JSON;

/// <summary>
/// The end-of-run popup and the town's coin services. ZGPlayerInfoUi writes the score, best and
/// coin labels itself; OpenProcess refreshes them with the run's final values and sets the first
/// button, the limited edition and the free coin state.
/// </summary>
[System.Serializable]
public class ZGMenuProc_RePlay : ZGMenuProc
{
    public UILabel _score;
    public UILabel _best;
    public UILabel _coin;
    public ZGGambleUI _gambleUI;
    public NGUILabelChange _firestBtnLabel;

    // 한정판 캐릭터 (ZGPacket_GetLimitedEdition)
    public GameObject _limitedEditionObject;
    public UISprite _limitedEditionSprite;
    public UILabel _limitedEditionCount;

    // The normal draw price of ZGGambleUI; with fewer coins the first button offers more coins.
    const int _gambleNormalPrice = 1500;

    RESTART_FIRST_BTN_TYPE _firstBtnType = RESTART_FIRST_BTN_TYPE.GET_MORE_COIN;

    // 무료 코인 시간
    DateTime _freeCoinTime = DateTime.MinValue;
    bool _isFreeCoinTime = false;
    string _freeCoinText = string.Empty;

    // _serverNow only changes on a server reply, so the time since that reply is added to it.
    static DateTime _lastServerNow = DateTime.MinValue;
    static float _lastServerNowTime = 0f;

    public override void OpenProcess()
    {
        // The labels are filled by ZGPlayerInfoUi; the run's coins and best are final by now.
        ZGPlayerInfoUi.Refresh();

        SetFirstButton();
        SetLimitedEdition();
        MakeDateTime();
    }

    #region Button

    /// <summary>
    /// Starts a new run from the town, as choosing a character in the shop does.
    /// </summary>
    public void RePlay()
    {
        ZGSoundMgr.PlaySound("click_2");

        this.Close();

        ZGGamePlay.INSTANCE.Play();
        ZGPlayerInfoUi.Refresh();
    }

    /// <summary>
    /// The first button follows the type OpenProcess chose: more coins opens the shop from the
    /// popup (the shop opens this popup again when it closes), gamble opens the coin draw.
    /// </summary>
    public void FirstButton()
    {
        ZGSoundMgr.PlaySound("click_2");

        switch (this._firstBtnType)
        {
            case RESTART_FIRST_BTN_TYPE.GET_MORE_COIN:
                this.Close();
                ZGUIManager._instance._changeProc.OPEN_TYPE = ZGMenuProc_Change.SHOP_OPEN_TYPE.DIE;
                ZGUIManager._instance._changeProc.ShopOpen();
                break;
            case RESTART_FIRST_BTN_TYPE.GAMBLE:
                // Clk_Gamble pushes the draw's back-key entry before opening it.
                ZGUIManager._instance.Clk_Gamble();
                break;
            default:
                break;
        }
    }

    public void Gamble()
    {
        this._gambleUI.OnOpen();
    }

    public void ShareScore()
    {
        ZGSoundMgr.PlaySound("click_2");

        // FuncManager hooks Share to ZGShare, which sends the death shot.
        if (ZGGamePlay.Share != null)
        {
            ZGGamePlay.Share();
        }
    }

    /// <summary>
    /// Takes the free coin when it is ready, as the town's present NPC does. The server answers
    /// with the new coin total and the next free time.
    /// </summary>
    public void GetCoin()
    {
        MakeDateTime();

        if (this.CheckedGetCoin)
        {
            ZGWWW._takeTimeCoin._serverReceive = new ZGServerReceive(TakeTimeCoinReceive);
            ZGWWW.Connect(ZGWWW._takeTimeCoin);

            string title = ZGLocalize.Text("Freecoin");
            FuncManager.LocalPush(100, title, 2, 5);
        }
    }

    #endregion

    #region Function

    private void SetFirstButton()
    {
        if (ZGPlayerData._coin >= _gambleNormalPrice)
        {
            this._firstBtnType = RESTART_FIRST_BTN_TYPE.GAMBLE;
        }
        else
        {
            this._firstBtnType = RESTART_FIRST_BTN_TYPE.GET_MORE_COIN;
        }

        if (this._firestBtnLabel != null)
        {
            switch (this._firstBtnType)
            {
                case RESTART_FIRST_BTN_TYPE.GET_MORE_COIN: this._firestBtnLabel.Set("ID_GET_MORE_COIN"); break;
                case RESTART_FIRST_BTN_TYPE.GAMBLE: this._firestBtnLabel.Set("ID_GAMBLE"); break;
            }
        }
    }

    /// <summary>
    /// Shows the limited edition knight and the count left while one is on sale; the packet is
    /// read again after each death and after a limited buy.
    /// </summary>
    public void SetLimitedEdition()
    {
        if (this._limitedEditionObject == null)
        {
            return;
        }

        ZGExcelData_Knight knight = null;
        if (string.IsNullOrEmpty(ZGPacket_GetLimitedEdition._knight_code) == false)
        {
            knight = ZGDataContainer.GetKnightData(ZGPacket_GetLimitedEdition._knight_code);
        }

        if (knight == null || ZGPacket_GetLimitedEdition._cnt <= 0)
        {
            this._limitedEditionObject.SetActive(false);
            return;
        }

        this._limitedEditionObject.SetActive(true);
        if (this._limitedEditionSprite != null)
        {
            this._limitedEditionSprite.spriteName = knight.NAME;
        }
        if (this._limitedEditionCount != null)
        {
            this._limitedEditionCount.text = ZGPacket_GetLimitedEdition._cnt.ToString();
        }
    }

    /// <summary>
    /// Reads the server's next free coin time. "NOT_SERVER" means the server has not answered
    /// yet; a time that does not parse is left to the server to judge, so it counts as ready.
    /// </summary>
    public void MakeDateTime()
    {
        this._freeCoinText = ZGPlayerData._freeTimeCoin;
        this._isFreeCoinTime = false;
        this._freeCoinTime = DateTime.MinValue;

        if (string.IsNullOrEmpty(this._freeCoinText) || this._freeCoinText.Equals("NOT_SERVER"))
        {
            return;
        }

        DateTime time;
        if (DateTime.TryParseExact(this._freeCoinText, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out time)
            || DateTime.TryParse(this._freeCoinText, CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
        {
            this._freeCoinTime = time;
            this._isFreeCoinTime = true;
        }
    }

    private static DateTime ServerNow
    {
        get
        {
            if (ZGWWW._serverNow != _lastServerNow)
            {
                _lastServerNow = ZGWWW._serverNow;
                _lastServerNowTime = Time.realtimeSinceStartup;
            }
            return _lastServerNow.AddSeconds(Time.realtimeSinceStartup - _lastServerNowTime);
        }
    }

    /// <summary>
    /// True when the free coin can be taken: the server has answered and its next free time has
    /// come.
    /// </summary>
    public bool CheckedGetCoin
    {
        get
        {
            if (ZGPlayerData._freeTimeCoin == null || ZGPlayerData._freeTimeCoin.Equals("NOT_SERVER"))
            {
                return false;
            }

            // The time changed since MakeDateTime (a server reply), so it is read again.
            if (ZGPlayerData._freeTimeCoin.Equals(this._freeCoinText) == false)
            {
                MakeDateTime();
            }

            if (this._isFreeCoinTime == false)
            {
                return true;
            }

            return ServerNow >= this._freeCoinTime;
        }
    }

    /// <summary>
    /// The present NPC's label: empty before the server answered, "ID_FREECOIN_GET" when the coin
    /// can be taken, else ID_FREECOIN_TIME with the time left as "HH:MM" (minutes rounded up).
    /// </summary>
    public string GetFreeCoinText
    {
        get
        {
            if (ZGPlayerData._freeTimeCoin == null || ZGPlayerData._freeTimeCoin.Equals("NOT_SERVER"))
            {
                return string.Empty;
            }

            if (this.CheckedGetCoin)
            {
                return "ID_FREECOIN_GET";
            }

            TimeSpan span = this._freeCoinTime - ServerNow;
            int minutes = (int)Math.Ceiling(span.TotalMinutes);
            return string.Format(ZGLocalize.Text("ID_FREECOIN_TIME"), string.Format("{0}:{1}", (minutes / 60).ToString("D2"), (minutes % 60).ToString("D2")));
        }
    }

    #endregion

    #region Event

    private void TakeTimeCoinReceive(JSONObject json)
    {
        int coin = (int)json.GetNumber("take_coin");

        GetCoinLabelDraw(this._coin.cachedTransform, coin);
        MakeDateTime();

        ZGPlayerInfoUi.Refresh();
        ZGGiftCoinUI.Refresh();

        ZGExcelData_Achivement[] data = ZGDataContainer.GetAchivementsList();
        for (int i = 0; i < data.Length; i++)
        {
            if (data[i].TYPE == ACHIVEMENT_TYPE.COIN)
            {
                ZGPlayerData.AddQuestCnt(data[i]);
            }
        }
    }

    #endregion

    #region Static Function

    /// <summary>
    /// 코인 획득 연출: "+N" at the target's position.
    /// </summary>
    public static void GetCoinLabelDraw(Transform target, int coin)
    {
        CoinLabelDraw(target, string.Format("+{0}", coin.ToString()));
    }

    /// <summary>
    /// 코인 소비 연출: "-N" at the target's position.
    /// </summary>
    public static void GetCoinLabelDraw_MINUS(Transform target, int coin)
    {
        CoinLabelDraw(target, string.Format("-{0}", coin.ToString()));
    }

    /// <summary>
    /// Clones the action coin label as ZGCoin.CoinLabelEffect does, keeping its parent and
    /// scale, and places it at the target.
    /// </summary>
    private static void CoinLabelDraw(Transform target, string text)
    {
        if (ZGUIManager._instance == null || ZGUIManager._instance._actionCoinLabel == null || target == null)
        {
            return;
        }

        Transform template = ZGUIManager._instance._actionCoinLabel;
        Transform newClone = GameObject.Instantiate(template);
        newClone.parent = template.parent;
        newClone.localScale = template.localScale;
        newClone.position = target.position;

        UILabel label = newClone.GetComponent<UILabel>();
        if (label != null)
        {
            label.text = text;
        }
        newClone.gameObject.SetActive(true);
    }

    #endregion
}
