// The start: the town's side of the scene: the character shop (its slot prefabs, the BUFF and coin-pack
// slots as the inspector sets them, the centring list and its buttons, the weapon enchant), the claw,
// the coin draw's two boxes and their sprite animations, the heart shop, the quest popup's buttons, the
// HUD's quest notice, the tutorial arrow and the town's shop button, wired as the inspector would.
using System.Linq;
using UnityEngine;

/// <summary>Names a shop slot after its knight's code, so that a player can send to it (e.g. "send K002 OnClick").</summary>
public class NameAfterKnight : MonoBehaviour
{
    void Start() { name = GetComponent<ZGCharacterSlot>()._knightData.CODE; }
}

public static partial class Scene
{
    static partial void PrefabsTown()
    {
        foreach (var name in new[] { "Character Slot", "Character Slot_BUFF" }.Concat(CoinPacks.Select(p => "Character quadarex Slot_COIN" + p.coin)))
        {
            var slot = Prefab(name).GetComponent<ZGCharacterSlot>();
            slot.gameObject.AddComponent<UICenterOnClick>();
            slot.gameObject.AddComponent<NameAfterKnight>();
        }
        // The shop's own slots: the angel coin buff and the coin packs, set in their prefabs.
        var buff = Prefab("Character Slot_BUFF").GetComponent<ZGCharacterSlot>();
        buff._knightData = new ZGExcelData_Knight { CODE = "BUFF", NAME = "UI_Shop_Buff", UI_NAME = "ID_SHOP_BUFF", OPTION_1 = "ID_SHOP_BUFF_OPT",
            BOX = "box1", ATTRIBUTE = KNIGHT_ATTRIBUTE.BUFF, CASH = "doublecoinbuff" };
        foreach (var (coin, attribute) in CoinPacks)
            Prefab("Character quadarex Slot_COIN" + coin).GetComponent<ZGCharacterSlot>()._knightData = new ZGExcelData_Knight
            {
                CODE = "COIN" + coin, NAME = "UI_Shop_Coin" + coin, UI_NAME = "ID_SHOP_COIN", OPTION_1 = coin.ToString("n0") + " coins",
                BOX = "box1", ATTRIBUTE = attribute,
            };
    }

    static readonly (int coin, KNIGHT_ATTRIBUTE attribute)[] CoinPacks =
    {
        (900, KNIGHT_ATTRIBUTE.COIN1758_900), (4500, KNIGHT_ATTRIBUTE.COIN1758_4500), (9800, KNIGHT_ATTRIBUTE.COIN1758_9800),
        (15000, KNIGHT_ATTRIBUTE.COIN1758_15000), (30000, KNIGHT_ATTRIBUTE.COIN1758_30000), (50700, KNIGHT_ATTRIBUTE.COIN1758_50700),
        (101000, KNIGHT_ATTRIBUTE.COIN1758_101000),
    };

    static partial void BuildTown()
    {
        var m = UIManager;
        BuildShop(m);
        BuildGamble(m);

        // The heart shop: its panel is its own, the hearts and the price show while hearts are for sale.
        var heart = m._heartShopUI;
        Object.DestroyImmediate(heart._shopPanel.gameObject);
        heart._shopPanel = heart.gameObject.AddComponent<UIPanel>();
        foreach (var c in heart._heartSprite.Cast<Component>().Append(heart._moneyLabel)) c.transform.SetParent(heart._heartGroup.transform, false);
        foreach (var s in heart._heartSprite) s.spriteName = "UI_heart";
        Label(heart._soldOutObject, "label", "Sold out");
        heart._fulllabel.text = "Your hearts are full.";
        Label(Button(heart.gameObject, "Buy", heart, "Clk_Buy").gameObject, "label", "Buy a heart");
        Caption(Button(heart.gameObject, "Close", heart, "CloseAction").gameObject, "label", "ID_Close");

        // The quest popup: accept a new quest or complete a done one (its reward is the sixth object); close.
        foreach (var (info, name) in m._questPopup._info.Zip(new[] { "Accept", "", "Complete" }).Where(p => p.Second.Length > 0))
        {
            info._openObjects[0].name = name;
            info._openObjects[0].GetComponent<UILabel>().text = name;
            info._openObjects[0].AddComponent<UIButton>().onClick.Add(new EventDelegate(m._questPopup, "Clk_" + name));
        }
        Caption(Button(m._questPopup.gameObject, "Close", m._questPopup, "Clk_Close").gameObject, "label", "ID_Close");

        // The HUD's daily quest notice: its name and count show and hide with its group.
        var notice = UIRoot.GetComponentInChildren<ZGPlayerInfoUi>(true)._DaliyQuestNofity;
        foreach (var c in new Component[] { notice._nameLabel, notice._countLabel }) c.transform.SetParent(notice._groupObject.transform, false);
        notice._groupObject.SetActive(false);

        // The tutorial arrow over the tip, then the warp.
        UIRoot.GetComponentInChildren<ZGAutoArrowScript>(true).gameObject.AddComponent<UISprite>().spriteName = "UI_tutorial_arrow";

        // The claw comes down from the top of the screen onto the bought knight's box and lifts it.
        var claw = UIRoot.GetComponentInChildren<ZGPincers>(true);
        claw.transform.localPosition = new Vector3(0f, 0.9f, 0f);
        claw._uiCamera = UICamera;
        foreach (var t in new[] { claw._head, claw._box }) t.SetParent(claw._widget.transform, false);
        claw._box.gameObject.AddComponent<UISprite>();
        claw._widget.gameObject.AddComponent<UISprite>().spriteName = "UI_Pincers";
    }

    static void BuildShop(ZGUIManager m)
    {
        var shop = m._changeProc;
        // The shop keeps time running: the claw moves by Time.deltaTime.
        shop._openTimeScaleZero = false;
        // The slots lie in the scroll view's grid, which centres the slot that is clicked.
        Object.DestroyImmediate(shop._centerOnChildForCharacterSlot.gameObject);
        shop._grid.transform.SetParent(shop._scrollView.transform, false);
        shop._centerOnChildForCharacterSlot = shop._grid.gameObject.AddComponent<UICenterOnChild>();
        shop._moneyLabel.transform.SetParent(shop._buyButtonObj.transform, false);
        shop._coinLabel.transform.SetParent(shop._coinBuyButtonObj.transform, false);
        foreach (var (obj, method, text) in new[] { (shop._readyButtonObj, "Clk_ReadyCharacter", "Ready"), (shop._buyButtonObj, "Clk_BuyCharacter", "Buy"),
            (shop._coinBuyButtonObj, "Clk_BuyCharacter", "Buy"), (shop._weaponButton, "Clk_EnchantWeapon", "Upgrade") })
        {
            obj.AddComponent<UIButton>().onClick.Add(new EventDelegate(m, method));
            Label(obj, "label", text);
        }
        Label(shop._angleBuyLabelObj, "label", "Owned");
        Caption(Button(shop._openObjectList[0], "Close", m, "Clk_ShopClose").gameObject, "label", "ID_Close");
        var effect = shop._effectScript;
        Label(effect._successObject, "label", "Success!");
        Label(effect._failObject, "label", "Failed...");
        effect._successObject.SetActive(false);
        effect._failObject.SetActive(false);
        foreach (var grade in shop._gradeObject) grade.gameObject.AddComponent<UISprite>().spriteName = "UI_star";

        // The town's shop button.
        var town = UIRoot.transform.Find("Town").gameObject;
        Label(Button(town, "ShopButton", m, "Clk_ShopOpen").gameObject, "label", "Shop");
    }

    /// <summary>The coin draw: two boxes (normal, premium), each a sprite that plays its "get" frames, then its "set" frames.</summary>
    static void BuildGamble(ZGUIManager m)
    {
        var gamble = m._rePlay._gambleUI;
        // It shows and hides itself; the knight drawn shows on the shared knight card.
        gamble._gambleObject = gamble.gameObject;
        Object.DestroyImmediate(gamble._characterGroup.gameObject);
        gamble._characterGroup = m._characterGroup;
        var atlas = Child(gamble, "atlas").AddComponent<UIAtlas>();
        var boxes = new[] { (name: "Normal", key: "N", price: gamble._normalSprite, method: "Clk_Normal"), (name: "Premium", key: "P", price: gamble._premiumSprite, method: "Clk_Premium") };
        gamble._linker = boxes.Select(b =>
        {
            b.price.transform.SetParent(Button(gamble.gameObject, b.name, gamble, b.method).transform, false);
            var linker = Child(gamble, b.name + "Box").AddComponent<ZGGambleBoxLinker>();
            linker._initSPriteName = "UI_Gamble_" + b.key + "_box";
            linker._sprite = Child(linker, "box").AddComponent<UISprite>();
            linker._sprite.atlas = atlas;
            UISpriteAnimation Frames(string kind)
            {
                var ani = linker._sprite.gameObject.AddComponent<UISpriteAnimation>();
                ani.namePrefix = "UI_Gamble_" + b.key + "_" + kind;
                ani.framesPerSecond = 12;
                ani.loop = false;
                atlas.spriteNames.AddRange(Enumerable.Range(1, 6).Select(i => ani.namePrefix + i));
                return ani;
            }
            linker._getAni = Frames("get");
            linker._setAni = Frames("set");
            return linker;
        }).ToArray();
        gamble._whiteColor.spriteName = "UI_white";
        Caption(Button(gamble.gameObject, "Close", gamble, "Clk_Close").gameObject, "label", "ID_Close");
    }
}
