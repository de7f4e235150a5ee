// The start: the services' side of the scene: the mailbox's slot prefab, tabs and the town's mailbox
// button, the NPCs' talk bubble, the coupon UI of the town's EVENT NPC, last week's present popup and
// the limited-edition knight of the end popup and the coin draw, wired as the inspector would.
using UnityEngine;

public static partial class Scene
{
    static partial void PrefabsServices()
    {
        // A mail row: its background and title sprites take the category's names (P: _B, F: _F, R: _I),
        // its button takes the mail.
        var slot = Prefab("Mail Item Slot").GetComponent<ZGMailBoxSlot>();
        var bg = Child(slot, "bg").AddComponent<UISprite>();
        var title = Child(slot, "title").AddComponent<UISprite>();
        ZGStringAndUISprite[] Bind(string kind) => new[]
        {
            new ZGStringAndUISprite { uiSprite = bg, Name = "UI_mail_slot_" + kind },
            new ZGStringAndUISprite { uiSprite = title, Name = "UI_mail_title_" + kind },
        };
        slot._B = Bind("B");
        slot._F = Bind("F");
        slot._I = Bind("I");
        Label(Button(slot.gameObject, "GetButton", slot, "Clk_Button").gameObject, "label", "Get");
    }

    static partial void BuildServices()
    {
        var m = UIManager;
        // The talk bubble of the NPCs finds the UI camera two levels up, as under NGUI's camera and panel.
        if (m._talkUI.transform.parent.parent.GetComponent<Camera>() == null) m._talkUI.transform.SetParent(Child(UICamera, "talkPanel").transform, false);
        var box = m._mailBox;
        var tabs = new[] { "SelectBuyMenu", "SelectFBMenu", "SelectRewardMenu" };
        for (int i = 0; i < tabs.Length; i++) box._menuSprite[i].gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(box, tabs[i]));
        Caption(Button(box.gameObject, "Close", box, "Clk_Close").gameObject, "label", "ID_Close");
        MenuButton(UIRoot.transform.Find("Town").gameObject, "MailBox", m, "Clk__mailBox", "Mail");
        // A touch on the talk bubble skips it.
        m._talkUI.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(m._talkUI, "Clk_ScreenToSkip"));

        // The coupon input's label is the one the UI greys and reads; typing stores the code.
        var coupon = m._couponUIObj.GetComponent<ZGCouponUI>();
        Object.DestroyImmediate(coupon._input.label.gameObject);
        coupon._inputLabel.transform.SetParent(coupon._input.transform, false);
        coupon._input.label = coupon._inputLabel;
        coupon._input.onChange.Add(new EventDelegate(coupon, "InputSubmit"));
        Caption(Button(coupon.gameObject, "OK", coupon, "Clk_OK").gameObject, "label", "ID_OK");
        Caption(Button(coupon.gameObject, "Close", coupon, "Clk_Close").gameObject, "label", "ID_Close");

        Caption(m._presentPopup.gameObject, "title", "ID_REWORD_MSG_W");
        Caption(Button(m._presentPopup.gameObject, "OK", m._presentPopup, "Clk_OK").gameObject, "label", "ID_OK");

        // The limited knight's offer in the end popup: the knight and the count left, on a button.
        var replay = m._rePlay;
        foreach (var c in new Component[] { replay._limitedEditionSprite, replay._limitedEditionCount }) c.transform.SetParent(replay._limitedEditionObject.transform, false);
        replay._limitedEditionObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(m, "Clk_LimitEdition"));
        replay._limitedEditionObject.SetActive(false);

        // The coin draw shows the limited knight on its info button.
        var gamble = replay._gambleUI;
        gamble._limitEditionSprite.transform.SetParent(gamble._limitedEditionButton.transform, false);
        gamble._limitedEditionButton.AddComponent<UIButton>().onClick.Add(new EventDelegate(gamble, "Clk_LimitedEditionInfo"));
        Caption(Button(gamble._popupPanel, "Close", gamble, "Clk_LimitedEditionInfo_Close").gameObject, "label", "ID_Close");
    }
}
