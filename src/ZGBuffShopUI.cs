using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// One row of the buff shop: the buff, the face image's scale and position in the slot, the price
/// and the localize id of its option text.
/// </summary>
[System.Serializable]
public class tagBuffShopData
{
    public SHOP_BUFF SHOP_BUFF;
    public Vector3 _faceScl = Vector3.one;
    public Vector3 _facePos = Vector3.zero;
    public int _coinValue;
    public string local_ID = string.Empty;
}

/// <summary>
/// 버프 상점: opened by hitting the buff shop NPC (ZGUIManager.OnOpenBuffShopNPC). One
/// ZGShopBuffSlot per row of MakeData; a slot buys its buff and asks the shop to refresh every
/// button. Closing fades the shop out, then ZGUIManager.BuffShopClose hides it.
/// </summary>
public class ZGBuffShopUI : MonoBehaviour
{
    public GameObject _shop;
    public UIGrid _grid;

    public static List<tagBuffShopData> _shopData = new List<tagBuffShopData>();

    /// <summary>
    /// The day each stage's move buff went on sale (MOVE_2 .. MOVE_8), server time.
    /// </summary>
    static readonly string[] _openTime =
    {
        "2015-03-02 00:00:00",  // MOVE_2
        "2015-03-02 00:00:00",  // MOVE_3
        "2015-03-02 00:00:00",  // MOVE_4
        "2015-04-06 00:00:00",  // MOVE_5
        "2015-05-04 00:00:00",  // MOVE_6
        "2015-06-01 00:00:00",  // MOVE_7
        "2015-07-06 00:00:00",  // MOVE_8
    };

    bool _isMakeSlot = false;

    #region Static Function

    /// <summary>
    /// The shop's rows, in the order the slots show them. ZGUIManager.Awake makes them.
    /// </summary>
    public static void MakeData()
    {
        _shopData.Clear();

        _shopData.Add(MakeData(SHOP_BUFF.ATTACK_10, 500, "ID_BUFF_ATK"));
        _shopData.Add(MakeData(SHOP_BUFF.MOVE_2, 1000, "ID_BUFF_MOVE_2"));
        _shopData.Add(MakeData(SHOP_BUFF.MOVE_3, 2000, "ID_BUFF_MOVE_3"));
        _shopData.Add(MakeData(SHOP_BUFF.MOVE_4, 3000, "ID_BUFF_MOVE_4"));
        _shopData.Add(MakeData(SHOP_BUFF.MOVE_5, 4000, "ID_BUFF_MOVE_5"));
        _shopData.Add(MakeData(SHOP_BUFF.MOVE_6, 5000, "ID_BUFF_MOVE_6"));
        _shopData.Add(MakeData(SHOP_BUFF.MOVE_7, 6000, "ID_BUFF_MOVE_7"));
        _shopData.Add(MakeData(SHOP_BUFF.MOVE_8, 7000, "ID_BUFF_MOVE_8"));
    }

    static tagBuffShopData MakeData(SHOP_BUFF buff, int coin, string localID)
    {
        tagBuffShopData data = new tagBuffShopData();
        data.SHOP_BUFF = buff;
        data._coinValue = coin;
        data.local_ID = localID;
        data._faceScl = Vector3.one;
        data._facePos = Vector3.zero;
        return data;
    }

    /// <summary>
    /// The time left until the move buff of the stage goes on sale; Days above 0 keeps the slot
    /// locked with the days shown. A stage without an open time is open.
    /// </summary>
    public static TimeSpan isOpenTimeCheck(int stage)
    {
        int index = stage - 2;
        if (index < 0 || index >= _openTime.Length)
        {
            return TimeSpan.Zero;
        }

        DateTime openTime;
        if (DateTime.TryParseExact(_openTime[index], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out openTime) == false)
        {
            return TimeSpan.Zero;
        }

        return openTime - ZGWWW._serverNow;
    }

    #endregion

    #region Function

    public void OnOpen()
    {
        if (_isMakeSlot == false)
        {
            MakeSlot();
            _isMakeSlot = true;
        }

        // The rows are set on every open (MakeData may have made them again).
        Transform gridTransform = _grid.transform;
        for (int i = 0; i < gridTransform.childCount && i < _shopData.Count; i++)
        {
            ZGShopBuffSlot slot = gridTransform.GetChild(i).GetComponent<ZGShopBuffSlot>();
            if (slot != null)
            {
                slot.SetSlot(this, _shopData[i]);
            }
        }
        UpdateButton();

        if (_shop.activeSelf == false)
        {
            UIRect rect = _shop.GetComponent<UIRect>();
            if (rect != null)
            {
                rect.alpha = 0f;
            }
        }
        // The fade-in must not call the close callback a former CloseAction left on the tween.
        TweenAlpha tween = TweenAlpha.Begin(_shop, 0.2f, 1f);
        tween.eventReceiver = null;
        tween.callWhenFinished = string.Empty;
        _shop.SetActive(true);
    }

    void MakeSlot()
    {
        Transform prefab = ZGDataContainer.GetPrefab("BuffShop Slot");
        if (prefab == null)
        {
            ZGLog.LogError("ZGBuffShopUI : no prefab BuffShop Slot");
            return;
        }

        Transform gridTransform = _grid.transform;
        for (int i = 0; i < _shopData.Count; i++)
        {
            Transform obj = Instantiate(prefab);
            if (obj == null)
            {
                continue;
            }

            // Named by its buff, so each slot can be told apart.
            obj.name = _shopData[i].SHOP_BUFF.ToString();
            obj.parent = gridTransform;
            obj.localPosition = Vector3.zero;
            obj.localScale = Vector3.one;
        }

        _grid.Reposition();
    }

    /// <summary>
    /// Every slot shows again whether it can be bought (a slot calls this after a buy).
    /// </summary>
    public void UpdateButton()
    {
        Transform gridTransform = _grid.transform;
        for (int i = 0; i < gridTransform.childCount; i++)
        {
            ZGShopBuffSlot slot = gridTransform.GetChild(i).GetComponent<ZGShopBuffSlot>();
            if (slot != null)
            {
                slot.UpdateButton();
            }
        }
    }

    /// <summary>
    /// Fades the shop out; at the end ZGUIManager.BuffShopClose calls Close.
    /// </summary>
    public void CloseAction()
    {
        ZGSoundMgr.PlaySound("click_2");

        TweenAlpha tween = TweenAlpha.Begin(_shop, 0.2f, 0f);
        tween.eventReceiver = ZGUIManager._instance.gameObject;
        tween.callWhenFinished = "BuffShopClose";
    }

    public void Close()
    {
        _shop.SetActive(false);
    }

    #endregion
}
