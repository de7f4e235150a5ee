/*
 * Shows the mailbox as three tabs over one shared list of mails loaded from the game server.
 * OnOpenMailBox clears that list and starts LoadMailItem, which posts LOGIN_ID, parses each mail
 * into ZGMailItemData and then opens the requested first tab. Selecting a tab greys every tab
 * button, destroys the grid's slots, applies that tab's sprite set and rebuilds slots from the
 * mails whose category equals the tab's enum name. Slots report back through DeleteItem, which
 * removes the mail by idx and recounts the current tab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

/// <summary>
/// A group of sprite name changes applied together to show one tab as selected.
/// </summary>
[System.Serializable]
public class ZGMenuChangeImageNameData
{
    public ZGStringAndUISprite[] _data;

    public void UIChange()
    {
        for (int i = 0; i < _data.Length; ++i)
        {
            _data[i].Set();
        }
    }
}

[System.Serializable]
public class ZGStringAndUISprite
{
    public UISprite uiSprite;
    public string Name = string.Empty;

    public void Set()
    {
        if (uiSprite != null)
        {
            uiSprite.spriteName = Name;
        }
    }
}

[System.Serializable]
public class ZGMailItemData
{
    public int cnt;

    public string idx = string.Empty;
    public string category = string.Empty;
    public string type = string.Empty;
    public string code = string.Empty;
    public string from = string.Empty;
}

public class ZGMailBox : MonoBehaviour 
{
    /// <summary>
    /// The enum names are compared as text with each mail's category, so the server's categories
    /// must be "R", "F" or "P" to appear. NONE means no tab has been drawn yet.
    /// </summary>
    public enum MailBoxDrawType
    {
        NONE = 0,
        R = 1,
        F = 2,
        P = 3
    }

    /// <summary>
    /// Used only as the denominator in the count label. Nothing here limits the number of mails to
    /// it.
    /// </summary>
    public const int FB_MAX_MAIL_COUNT = 50;

    #region -- Variable --

    #region -- Public --

    public UIGrid _grid = null; // Slot 배치 Grid

    public UILabel _fbCntlabel = null; // 친구 보너스 현재 사이즈

    public UISprite[] _menuSprite = null;

    public ZGMenuChangeImageNameData[] _imageData = null;

    public UIScrollView _scrollView = null;

    public string _mailBoxURL = string.Empty;
    public string _getMailItemURL = string.Empty;

    #endregion -- Public --

    #region -- Private --

    MailBoxDrawType _mailBoxtype = MailBoxDrawType.NONE;

    MailBoxDrawType _firstOpenType = MailBoxDrawType.NONE;
    List<ZGMailItemData> _mailDataList = new List<ZGMailItemData>();

    #endregion -- Private --

    #endregion -- Variable --


    #region -- Unity Function --

    void Start()
    {
        // When the "fb" setting is on, in any letter case, the friend tab sits at 360 and the
        // third tab at 720. Otherwise the friend tab is hidden and the third tab moves into the
        // 360 slot.
        if (ZGDBInfoDataClass.GetData("fb").ToUpper().Equals("ON"))
        {
            _menuSprite[1].transform.localPosition = Vector3.right * (360);
            _menuSprite[2].transform.localPosition = Vector3.right * (720);

            _menuSprite[1].gameObject.SetActive(true);
        }
        else
        {
            _menuSprite[1].transform.localPosition = Vector3.right * (720);
            _menuSprite[2].transform.localPosition = Vector3.right * (360);

            _menuSprite[1].gameObject.SetActive(false);
        }
    }

    #endregion -- Unity Function --


    #region -- Function --


    /// <summary>
    /// The default opens the purchase tab. Resetting _mailBoxtype to NONE keeps the same-tab guard
    /// from skipping the tab selection that LoadMailItem runs at the end. Stopping running
    /// coroutines keeps an earlier load from adding its mails to the freshly cleared list.
    /// </summary>
    public void OnOpenMailBox(MailBoxDrawType firstOpenType = MailBoxDrawType.P)
    {
        _firstOpenType = firstOpenType;
        _mailBoxtype = MailBoxDrawType.NONE;

        gameObject.SetActive(true);

        _mailDataList.Clear();

        StopAllCoroutines();
        StartCoroutine(LoadMailItem());
    }

    void SetGrayMenuButton()
    {
        for (int i = 0; i < _menuSprite.Length; i++)
        {
            _menuSprite[i].spriteName = "UI_mail_bt2";
        }
        
        List<Transform> children = _grid.GetChildList();

        for (int i = 0; i < children.Count; ++i)
        {
            Destroy(children[i].gameObject);
            children[i] = null;
        }

        _grid.Reposition();
    }

    /// <summary>
    /// 구입 - P
    /// </summary>
    public void SelectBuyMenu()
    {
        // Selecting the tab that is already shown does nothing, so its slots are not rebuilt.
        if (_mailBoxtype == MailBoxDrawType.P)
        {
            return;
        }

        SetGrayMenuButton();
        // The _imageData index order is 0 purchase, 1 friend and 2 reward, which is not the enum
        // order.
        _imageData[0].UIChange();

        _mailBoxtype = MailBoxDrawType.P;

        MakeItemList();

        _fbCntlabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// 친구 보너스 - F
    /// </summary>
    public void SelectFBMenu()
    {
        if (_mailBoxtype == MailBoxDrawType.F)
        {
            return;
        }

        SetGrayMenuButton();
        _imageData[1].UIChange();

        _mailBoxtype = MailBoxDrawType.F;

        MakeItemList();

        _fbCntlabel.gameObject.SetActive(true);
    }

    /// <summary>
    /// 보상 - R
    /// </summary>
    public void SelectRewardMenu()
    {
        if (_mailBoxtype == MailBoxDrawType.R)
        {
            return;
        }

        SetGrayMenuButton();
        _imageData[2].UIChange();

        _mailBoxtype = MailBoxDrawType.R;

        MakeItemList();

        _fbCntlabel.gameObject.SetActive(false);
    }

    public void Clk_Close()
    {
        gameObject.SetActive(false);
    }

    IEnumerator LoadMailItem()
    {
        ZGUIManager.Loading(true);
        #region -- URL --

        WWWForm form = new WWWForm();
        Debug.Log(EncryptedPlayerPrefs.GetString("LOGIN_ID"));
        form.AddField("login_id", EncryptedPlayerPrefs.GetString("LOGIN_ID"));

        string url = ZGWWW.GAME_SERVER(ZGDBInfoDataClass.GetData("php_path"), _mailBoxURL);

        WWW W = new WWW(url, form);
        #endregion -- URL --

        yield return W;

        // Only a reply with no error and a non-empty body is parsed. Otherwise the list stays
        // empty and the first tab still opens with no slots.
        if (System.String.IsNullOrEmpty(W.error) && System.String.IsNullOrEmpty(W.text) == false)
        {
            JSONObject obj = JSONObject.Parse(W.text);

            int mailCount = (int)obj.GetNumber("mail_cnt");

            if (mailCount > 0)
            {
                JSONArray mails = obj.GetArray("mail");

                if (mails != null)
                {
                    for (int i = 0; i < mails.Length; i++)
                    {
                        ZGMailItemData item = new ZGMailItemData();
                        item.idx = mails[i].Obj.GetString("idx");
                        item.category = mails[i].Obj.GetString("category");
                        item.type = mails[i].Obj.GetString("type");
                        item.code = mails[i].Obj.GetString("code");
                        item.cnt = (int)mails[i].Obj.GetNumber("cnt");
                        item.from = mails[i].Obj.GetString("from_name");

                        _mailDataList.Add(item);
                    }

                    // Saves the number of mails received as the new-mail count and hides the
                    // new-mail marker.
                    ZGWWW.newMailCnt = mails.Length;
                    PlayerPrefs.SetInt("MAIL_COUNT_quadarex", ZGWWW.newMailCnt);
                    ZGUIManager._instance._newMailBoxOBJ.SetActive(false);
                }
            }
        }

        // NONE matches no case here, so no tab is selected and no slots are built.
        switch (_firstOpenType)
        {
            case MailBoxDrawType.P:
                SelectBuyMenu();
                break;

            case MailBoxDrawType.R:
                SelectRewardMenu();
                break;

            case MailBoxDrawType.F:
                SelectFBMenu();
                break;
        }

        ZGUIManager.Loading(false);
    }

    /// <summary>
    /// Counts the matching mails for every tab, although the label is visible only on the friend
    /// tab. For example, 3 mails with category "F" give "3/50". The grid is enabled afterwards so
    /// it lays out the new slots.
    /// </summary>
    private void MakeItemList()
    {
        int fbCount = 0;

        for (int i = 0; i < _mailDataList.Count; i++)
        {
            if (_mailDataList[i].category.Equals(_mailBoxtype.ToString()))
            {
                ++fbCount;
                MakeItem(_mailDataList[i]);
            }

        }

        _fbCntlabel.text = string.Format("{0}/{1}", fbCount, FB_MAX_MAIL_COUNT);
        _grid.enabled = true;
    }

    void MakeItem(ZGMailItemData item)
    {
        Transform mailItemSlot = ZGDataContainer.GetPrefab("Mail Item Slot");

        if (mailItemSlot != null)
        {
            Transform slotObj = Instantiate(mailItemSlot);
            slotObj.parent = _grid.transform;
            slotObj.localScale = Vector3.one;
            slotObj.localPosition = Vector3.zero;
            _grid.AddChild(slotObj);

            ZGMailBoxSlot mailboxUI = slotObj.GetComponent<ZGMailBoxSlot>();

            if (mailboxUI != null)
            {
                mailboxUI.SetSlot(_scrollView, item, this);
            }
        }
    }

    /// <summary>
    /// Removes only the first mail whose idx matches, then recounts the current tab's mails for the
    /// label. Slots are not rebuilt here.
    /// </summary>
    public void DeleteItem(ZGMailItemData item)
    {
        if (_mailDataList != null)
        {
            for (int i = 0; i < _mailDataList.Count; i++)
            {
                if (_mailDataList[i].idx == item.idx)
                {
                    _mailDataList.RemoveAt(i);
                    break;
                }
            }
        }

        int fbCount = 0;

        for (int i = 0; i < _mailDataList.Count; i++)
        {
            if (_mailDataList[i].category.Equals(_mailBoxtype.ToString()))
            {
                ++fbCount;
            }
        }

        _fbCntlabel.text = string.Format("{0}/{1}", fbCount, FB_MAX_MAIL_COUNT);
    }

    #endregion -- Function --
}
