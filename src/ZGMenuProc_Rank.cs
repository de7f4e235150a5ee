using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;

/// <summary>
/// The ranking screens: total, week and honor. Each page asks the server for its list and fills
/// one slot per row in the grid; the total and week pages also show the player's own record.
/// Opened from the town's rank NPC (Open) or from the end popup (OpenDiePopupRank), and closed by
/// the matching close, which _openType tells ZGUIManager.Clk_CloseRank.
/// </summary>
[System.Serializable]
public class ZGMenuProc_Rank : ZGMenuProc
{
    public OPTION_IN_TYPE _openType = OPTION_IN_TYPE.MAINMENU;

    public UIScrollView _scrollView;
    public UIGrid _grid;
    public ZGRankMySlot _mySlot;
    public ZGRankRewardPopup _rewardPopup;
    public ZGRankParticle _particle;

    RANK_TYPE _rankType = RANK_TYPE.NONE;

    // 랭킹 패킷
    static ZGPacket_GetRankType _totalRankPacket = new ZGPacket_GetRankType() { _packetType = SERVER_PACKET.GET_RANK, _rankType = RANK_TYPE.TOTAL_RANK };
    static ZGPacket_GetRankType _weekRankPacket = new ZGPacket_GetRankType() { _packetType = SERVER_PACKET.GET_RANK, _rankType = RANK_TYPE.WEEK_RANK };
    static ZGPacket_HONOR _honorPacket = new ZGPacket_HONOR() { _packetType = SERVER_PACKET.GET_HONOR };

    public override void OpenProcess()
    {
        // The back key closes the way the screen was opened, as Clk_CloseRank does.
        if (this._openType == OPTION_IN_TYPE.DIEPOPUP)
        {
            ZGUIManager.SetEscapeObject(CloseDiepopupRank);
        }
        else
        {
            ZGUIManager.SetEscapeObject(Close);
        }

        if (this._rewardPopup != null)
        {
            this._rewardPopup.gameObject.SetActive(false);
        }

        OpenTotalRank();
    }

    #region Open / Close

    /// <summary>
    /// Opened over the end popup: the popup is hidden instead of the main menu objects, and time
    /// stays as the popup left it.
    /// </summary>
    public void OpenDiePopupRank()
    {
        this._openType = OPTION_IN_TYPE.DIEPOPUP;

        SetActiveList(ZGUIManager._instance._rePlay._openObjectList, false);
        SetActiveList(this._openObjectList, true);

        OpenProcess();
    }

    public void CloseDiepopupRank()
    {
        ZGUIManager.PopEscapeObject(CloseDiepopupRank);

        SetActiveList(this._openObjectList, false);
        SetActiveList(ZGUIManager._instance._rePlay._openObjectList, true);

        // MAINMENU is the state for the next Open from the town.
        this._openType = OPTION_IN_TYPE.MAINMENU;
        this._rankType = RANK_TYPE.NONE;
    }

    #endregion

    #region Page

    public void OpenTotalRank()
    {
        OpenPage(RANK_TYPE.TOTAL_RANK, _totalRankPacket);
    }

    public void OpenWeekRank()
    {
        OpenPage(RANK_TYPE.WEEK_RANK, _weekRankPacket);
    }

    public void OpenHonor()
    {
        OpenPage(RANK_TYPE.HONOR, _honorPacket);
    }

    /// <summary>
    /// The slots of the last page are cleared at once; the new ones are made when the server
    /// answers.
    /// </summary>
    private void OpenPage(RANK_TYPE rankType, ZGPacket packet)
    {
        ZGSoundMgr.PlaySound("click_2");

        this._rankType = rankType;
        SetTabButton();
        DeleteSlot();

        if (this._mySlot != null)
        {
            this._mySlot.gameObject.SetActive(false);
        }
        if (this._particle != null)
        {
            this._particle.gameObject.SetActive(false);
        }

        packet._serverReceive = delegate(JSONObject json) { RankReceive(rankType, json); };
        ZGWWW.Connect(packet);
    }

    /// <summary>
    /// The button of the page on show is hidden, so the selected tab under it shows.
    /// </summary>
    private void SetTabButton()
    {
        ZGUIManager manager = ZGUIManager._instance;
        if (manager._totalRankButton != null) { manager._totalRankButton.SetActive(this._rankType != RANK_TYPE.TOTAL_RANK); }
        if (manager._weekRankButton != null) { manager._weekRankButton.SetActive(this._rankType != RANK_TYPE.WEEK_RANK); }
        if (manager._honorButton != null) { manager._honorButton.SetActive(this._rankType != RANK_TYPE.HONOR); }
    }

    #endregion

    #region Event

    /// <summary>
    /// ZGPacket_GetRank.Complete has filled ZGPlayerData._ranklist and _myRank by now. A reply for a
    /// page that is no longer on show is dropped.
    /// </summary>
    private void RankReceive(RANK_TYPE rankType, JSONObject json)
    {
        if (this._rankType != rankType)
        {
            return;
        }

        MakeSlot();

        // 내 기록: MY_RANK comes only with the total and week lists.
        bool isMyRank = this._rankType != RANK_TYPE.HONOR && json.GetObject("MY_RANK") != null;
        if (this._mySlot != null)
        {
            this._mySlot.gameObject.SetActive(isMyRank);
            if (isMyRank)
            {
                this._mySlot.Init(ZGPlayerData._myRank);
            }
        }

        // 축하 연출: confetti while the player's own record is in the list.
        if (this._particle != null)
        {
            this._particle.gameObject.SetActive(isMyRank && ZGPlayerData._checked_topRank);
        }
    }

    #endregion

    #region Slot

    private void DeleteSlot()
    {
        Transform gridTransform = this._grid.transform;
        for (int i = 0; i < gridTransform.childCount; i++)
        {
            Transform child = gridTransform.GetChild(i);
            if (child != null)
            {
                GameObject.Destroy(child.gameObject);
            }
        }
    }

    private void MakeSlot()
    {
        DeleteSlot();

        string prefabName = this._rankType == RANK_TYPE.HONOR ? "Rank Slot_Honor" : "Rank Slot";
        Transform prefab = ZGDataContainer.GetPrefab(prefabName);
        if (prefab == null)
        {
            ZGLog.LogError(ZGLog.Msg("ZGMenuProc_Rank : no prefab ", prefabName));
            return;
        }

        Transform gridTransform = this._grid.transform;
        for (int i = 0; i < ZGPlayerData._ranklist.Count; i++)
        {
            Transform obj = GameObject.Instantiate(prefab);
            if (obj == null)
            {
                continue;
            }

            obj.parent = gridTransform;
            obj.localPosition = Vector3.zero;
            obj.localScale = Vector3.one;

            UIDragScrollView drag = obj.GetComponent<UIDragScrollView>();
            if (drag != null)
            {
                drag.scrollView = this._scrollView;
            }

            ZGRankSlot slot = obj.GetComponent<ZGRankSlot>();
            if (slot != null)
            {
                slot.Init(ZGPlayerData._ranklist[i]);
            }
        }

        ZGGamePlay.INSTANCE.StartCoroutine(GridSort());
    }

    /// <summary>
    /// Waits one frame so that the destroyed slots are gone before the grid is laid out.
    /// </summary>
    private IEnumerator GridSort()
    {
        yield return null;
        if (this._grid != null)
        {
            this._grid.Reposition();
        }
        if (this._scrollView != null)
        {
            this._scrollView.ResetPosition();
        }
    }

    #endregion

    #region Static Function

    /// <summary>
    /// The text after the week number of an honor row: the ordinal ending in English ("1st",
    /// "2nd", "3rd", "11th"), then the localized week word.
    /// </summary>
    public static string MakeWeekSubMessage(int week)
    {
        string ordinal = string.Empty;
        if (ZGLocalize.MyLanguge == SystemLanguage.English)
        {
            int last2 = Mathf.Abs(week) % 100;
            int last = Mathf.Abs(week) % 10;
            if (last2 >= 11 && last2 <= 13) ordinal = "th";
            else if (last == 1) ordinal = "st";
            else if (last == 2) ordinal = "nd";
            else if (last == 3) ordinal = "rd";
            else ordinal = "th";
        }

        return ZGLog.Msg(ordinal, ZGLocalize.Text("ID_RANK_WEEK"));
    }

    #endregion
}
