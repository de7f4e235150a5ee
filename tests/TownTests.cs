using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// The town's NPCs, the character shop, the weapon enchant, the heart shop, the coin
// draw, the daily quests and the achievements, from the start.
public class TownTests
{
    /// <summary>A new account in the town, its coins set on the server before it logs in again on its device.
    /// The falling fire (ZGMissileManager: at random every 10 s once the knight left z 0) is stopped, as it would
    /// make these runs random.</summary>
    static void Player(int coins = 0)
    {
        if (coins == 0) Game.NewPlayer();
        else
        {
            var device = Game.Launch();
            Game.Register(Game.NewId(), "secret1");
            Game.Server.Users[Game.LoginId].Coin = coins;
            Game.Launch(device);
            Game.Run("wait 1.5", "send touchToScreen OnClick", "wait 2");
            Game.CloseBootPopups();
        }
        Game.NoFallingFire();
    }

    /// <summary>One hop up the path (onto the side whose block leads on), reviving with a heart after a fall.</summary>
    static void Hop()
    {
        var b = ZGBlockManager._currentBlock;
        bool left = b._leftScript != null && (b._rightScript == null || b._leftScript._leftScript != null || b._leftScript._rightScript != null);
        Game.Run(left ? "send Left OnClick" : "send Right OnClick", "wait 0.4");
        if (Host.Find("revivePopup") != null) Game.Run("send revivePopup/OK OnClick", "wait 1");
    }

    /// <summary>The side ("Left"/"Right") of the current block where an NPC of the type stands, or null.</summary>
    static string NpcSide(BLOCK_OBJECT type)
    {
        var b = ZGBlockManager._currentBlock;
        bool Is(ZGBlock side) => side != null && side._monsterTRS != null && side._monsterTRS.GetComponent<ZGTownNPC>()?._objectTYpe == type;
        return Is(b._leftScript) ? "Left" : Is(b._rightScript) ? "Right" : null;
    }

    /// <summary>Up the path to the NPC of the type and onto it; its action runs (most after its talk, 1.75 s).</summary>
    static void Visit(BLOCK_OBJECT type, float wait = 2.5f)
    {
        for (int i = 0; i < 20 && NpcSide(type) == null; i++) Hop();
        Game.Run("send " + NpcSide(type) + " OnClick", "wait " + wait);
    }

    /// <summary>Up the town's path to its last block ("Out") and off its empty side; the fall ends the run without a revive.</summary>
    static void FallAfterTheTown()
    {
        while (ZGBlockManager._currentBlock.name != "Out") Hop();
        Game.Run(ZGBlockManager._currentBlock._leftScript == null ? "send Left OnClick" : "send Right OnClick", "wait 3", "send revivePopup/NO OnClick", "wait 1");
    }

    [Fact]
    public void TheTownsNpcsTalkAndOpenTheirScreensAndTheWarpLeadsToTheCastle()
    {
        Player();
        Assert.Contains("Town/AutoArrow [UI_tutorial_arrow]", Game.Screen);
        Visit(BLOCK_OBJECT.TIP, 0.5f);
        Assert.Contains("talkPanel/talkUI/label: ", Game.Screen);
        Assert.Equal(1, PlayerPrefs.GetInt("ZGAutoArrowScript"));

        // A fire falling on the knight in the town burns him; a heart revives him where he stands and he hops on.
        ZGGamePlay.INSTANCE._missileManager.OnFire();
        ZGGamePlay.INSTANCE._missileManager.GetComponentsInChildren<ZGMissile>().Single().transform.position = ZGPlayer.player.cachedTransform.position;
        Game.Run("wait 3");
        Assert.Equal(CHARACTER_STATE_TYPE.FIRE_DIE, ZGPlayer.player._charaterType);
        Game.Run("send revivePopup/OK OnClick");
        Assert.Equal(CHARACTER_STATE_TYPE.LIFE, ZGPlayer.player._charaterType);
        Visit(BLOCK_OBJECT.QUEST);
        Assert.Contains("questPopup/Accept", Game.Screen);
        Game.Run("send questPopup/Close OnClick");
        Visit(BLOCK_OBJECT.PRESENT, 0.5f);
        Assert.Contains("GiftCoin Action Label(Clone)/label: +100", Game.Screen);
        Assert.Equal(100, ZGPlayerData._coin);
        Assert.Equal(100, Game.Server.Users[Game.LoginId].Coin);
        Assert.Equal(1, ZGPlayerData.GetQuestCNT("A007"));
        // Taken, the coin waits: the NPC shows the time left and gives nothing more.
        Visit(BLOCK_OBJECT.PRESENT, 0.5f);
        Assert.Contains("giftCoinNPCLabel/label: " + string.Format(ZGLocalize.Text("ID_FREECOIN_TIME"), "02:00"), Game.Screen);
        Assert.Equal(100, Game.Server.Users[Game.LoginId].Coin);
        Visit(BLOCK_OBJECT.UPGRADE_SHOP);
        Assert.Contains("changeProc/weaponButton/label", Game.Screen);
        Assert.Equal(ZGMenuProc_Change.SHOP_OPEN_TYPE.NPC, ZGUIManager._instance._changeProc.OPEN_TYPE);
        Game.Run("send changeProc/Close OnClick");
        Visit(BLOCK_OBJECT.GAMBLE);
        Assert.Contains("gambleUI/Normal/normalSprite", Game.Screen);
        Game.Run("send gambleUI/Close OnClick");
        Visit(BLOCK_OBJECT.RANK);
        Assert.Contains("UIManager/rankProc/", Game.Screen);
        Game.Run("send rankProc/Close OnClick");
        Visit(BLOCK_OBJECT.ACHIVEMENT);
        Assert.Contains("achiveProc/grid/A001/title", Game.Screen);
        Game.Run("send achiveProc/Close OnClick");
        Visit(BLOCK_OBJECT.EVENT);
        Assert.Contains("UIManager/coupon/", Game.Screen);
        Game.Run("send coupon/Close OnClick");
        Visit(BLOCK_OBJECT.HEART_ANGEL, 1f);
        Assert.Contains("heartShopUI/heartGroup/moneyLabel: 50\n", Game.Screen);
        Game.Run("send heartShopUI/Close OnClick");
        Visit(BLOCK_OBJECT.MANAGER, 0.5f);
        Assert.Contains("talkPanel/talkUI/label: ", Game.Screen);
        foreach (var closed in new[] { "questPopup/", "changeProc/", "gambleUI/", "rankProc/", "achiveProc/", "coupon/", "heartShopUI/" }) Assert.DoesNotContain(closed, Game.Screen);

        // On the next start the arrow shows the warp, which takes the knight to the castle and ends the tutorial.
        Game.Launch(Application.persistentDataPath);
        Game.Run("wait 1.5", "send touchToScreen OnClick", "wait 2");
        Game.CloseBootPopups();
        Visit(BLOCK_OBJECT.WARP, 0.5f);
        Assert.Equal("Castle1", ZGBlockManager._currentBlock.name);
        Assert.Contains("PlayerInfo/scroeLabel: 14", Game.Screen);
        Assert.Equal(2, PlayerPrefs.GetInt("ZGAutoArrowScript"));
        Assert.DoesNotContain("Town/AutoArrow", Game.Screen);
    }

    [Fact]
    public void TheShopSellsAKnightForCoinsWithTheClawAndTheReadyKnightPlays()
    {
        Player(500);
        Assert.Equal(500, ZGPlayerData._coin);
        Game.Run("send ShopButton OnClick", "wait 0.5");
        Assert.Contains("changeProc/readyButtonObj/label: Ready", Game.Screen);

        Game.Run("send K002 OnClick");
        Assert.Contains("changeProc/coinBuyButtonObj/coinLabel: 300", Game.Screen);
        Assert.Contains("changeProc/nameLabelChange: " + ZGLocalize.Text("knight_squire"), Game.Screen);
        Game.Run("send coinBuyButtonObj OnClick");
        Assert.Contains("PlayerInfo/coinLabel: 200", Game.Screen);
        Assert.True(Host.Find("Pincers") != null);
        Game.Run("wait 4");
        Assert.Null(Host.Find("Pincers"));
        Assert.Contains("K002", ZGPlayerData._characterCode);
        Assert.Contains("changeProc/readyButtonObj/label: Ready", Game.Screen);

        Game.Run("send readyButtonObj OnClick", "wait 0.5");
        Assert.DoesNotContain("changeProc/", Game.Screen);
        Assert.Equal("K002", ZGPlayer.player._playerData.CODE);
        Game.Run("send Right OnClick", "wait 1");
        Assert.Contains("PlayerInfo/scroeLabel: 1", Game.Screen);
        Assert.Equal("K002", Game.Server.Users[Game.LoginId].LastKnight);
    }

    [Fact]
    public void TheEnchantTakesCoinsUpgradesOrFailsAndEvolvesAtLevelFive()
    {
        Player(3000);
        Game.Run("send ShopButton OnClick", "wait 0.5");
        Assert.Contains("changeProc/enchantMoneyLabel: 100", Game.Screen);
        Assert.Contains("changeProc/percentLabel: " + ZGLocalize.Text("ID_RATE") + " 80%", Game.Screen);

        Random.InitState(4);   // rolls 82: above 80, fails
        Game.Run("send weaponButton OnClick");
        Assert.Contains("effectScript/failObject/label", Game.Screen);
        Assert.Contains("changeProc/weaponLevelLabelToName: +0", Game.Screen);
        Assert.Equal(2900, ZGPlayerData._coin);

        for (int i = 1; i <= 5; i++)
        {
            Random.InitState(1);   // rolls 25: succeeds
            Game.Run("send weaponButton OnClick");
            Assert.Contains("changeProc/weaponLevelLabelToName: +" + i, Game.Screen);
        }
        Assert.Contains("effectScript/successObject/label", Game.Screen);
        Assert.Contains("changeProc/enchantMoneyLabel: 500", Game.Screen);
        Assert.Contains("changeProc/percentLabel: " + ZGLocalize.Text("ID_RATE") + " 60%", Game.Screen);
        Assert.Equal(2400, ZGPlayerData._coin);

        Random.InitState(1);
        Game.Run("send weaponButton OnClick", "wait 1.5");
        Assert.Contains("changeProc/weaponSprite [2.weapon_iron]", Game.Screen);
        Assert.Contains("changeProc/weaponLevelLabelToName: +0", Game.Screen);
        Assert.Contains("changeProc/enchantMoneyLabel: 300", Game.Screen);
        Assert.DoesNotContain("effectScript/", Game.Screen);
        Assert.Equal(1900, ZGPlayerData._coin);
        var user = Game.Server.Users[Game.LoginId];
        Assert.Equal(("W002", 0, 1900), (user.WCode, user.WLevel, user.Coin));

        // The last weapon (no next one) still takes upgrades below level 5.
        ZGPlayerData._coin += 3000;
        for (int i = 0; i <= 5; i++)
        {
            Random.InitState(1);
            Game.Run("send weaponButton OnClick");
        }
        Game.Run("wait 1.5");
        Assert.Contains("changeProc/weaponSprite [3.weapon_flame]", Game.Screen);
        Random.InitState(1);
        Game.Run("send weaponButton OnClick");
        Assert.Contains("changeProc/weaponLevelLabelToName: +1", Game.Screen);
        Assert.Equal(1100, ZGPlayerData._coin);
    }

    [Fact]
    public void TheCoinDrawGivesANewKnightRefundsADuplicateAndNeedsCoins()
    {
        // For this player both boxes hold only the fine knight K036, so the second draw is a duplicate.
        var odds = Game.Server.Config["gamble"].DeepClone();
        const string box = "{\"grades\":[{\"grade\":\"2\",\"rate\":100}],\"chars\":[{\"grade\":\"2\",\"character_id\":\"K036\",\"rate\":100}]}";
        Game.Server.Config["gamble"] = JsonNode.Parse("{\"N\":" + box + ",\"P\":" + box + "}");
        try { Player(16500); }
        finally { Game.Server.Config["gamble"] = odds; }
        Visit(BLOCK_OBJECT.GAMBLE);
        Assert.Contains("gambleUI/NormalBox/box [UI_Gamble_N_box]", Game.Screen);

        Game.Run("send Normal OnClick", "wait 0.3");
        Assert.Contains("gambleUI/NormalBox/box [UI_Gamble_N_get", Game.Screen);
        Assert.Equal(15000, ZGPlayerData._coin);
        Game.Run("wait 1.5");
        Assert.Contains("characterGroup/name: " + ZGLocalize.Text("knight_guard"), Game.Screen);
        Assert.Equal("K036", ZGPlayer.player._playerData.CODE);
        Assert.Equal(1, ZGPlayerData.GetQuestCNT("A028"));
        Game.Run("wait 4");
        Assert.DoesNotContain("characterGroup/", Game.Screen);
        Assert.Contains("gambleUI/NormalBox/box [UI_Gamble_N_box]", Game.Screen);

        Game.Run("send Premium OnClick", "wait 2");
        int refund = ZGPlayerData._coin;
        Assert.Contains(refund, new[] { 500, 1000, 2000 });
        Assert.Contains("errorPopup/label: " + string.Format(ZGLocalize.Text("ID_DUPLICATE_CHAR"), refund), Game.Screen);
        // The server rolls the refund and keeps its database login: the client sends neither.
        Assert.DoesNotContain("db_pw", Game.Server.Requests["Gamble/GetGambleData.php"].Keys);
        Assert.Equal(new[] { "type" }, Game.Server.Requests["Gamble/FeedBackCoin.php"].Keys);
        Assert.Equal(new[] { "K001", "K036" }, ZGPlayerData._characterCode);

        Game.Run("send errorPopup/OK OnClick", "wait 4", "send Premium OnClick");
        Assert.Contains("errorPopup/label: " + ZGLocalize.Text("ID_NotEnoughCoin"), Game.Screen);
        Assert.Equal(refund, ZGPlayerData._coin);
        Game.Run("send errorPopup/OK OnClick", "send gambleUI/Close OnClick");
        Assert.DoesNotContain("gambleUI/", Game.Screen);

        // A draw that comes back empty (the server sends no odds) gives the coins back and the box opens again.
        Game.Server.Config["gamble"] = JsonNode.Parse("{\"N\":{\"grades\":[],\"chars\":[]},\"P\":{\"grades\":[],\"chars\":[]}}");
        Game.Server.Users[Game.LoginId].Coin = 1500;
        try { Game.Launch(Application.persistentDataPath); Game.Run("wait 1.5", "send touchToScreen OnClick", "wait 2"); }
        finally { Game.Server.Config["gamble"] = odds; }
        Game.CloseBootPopups();
        Game.NoFallingFire();
        Visit(BLOCK_OBJECT.GAMBLE);
        Game.Run("send Normal OnClick", "wait 6");
        Assert.Equal(1500, ZGPlayerData._coin);
        Assert.Contains("gambleUI/NormalBox/box [UI_Gamble_N_box]", Game.Screen);
    }

    [Fact]
    public void TheHeartAngelSellsThreeHeartsAStageButNotWithoutCoinsNorToFullHearts()
    {
        Player(30);
        Visit(BLOCK_OBJECT.HEART_ANGEL, 1f);
        // Stage 1 takes the first band's price.
        Assert.Contains("heartShopUI/heartGroup/moneyLabel: 50\n", Game.Screen);
        Game.Run("send heartShopUI/Buy OnClick");
        Assert.Contains("errorPopup/label: " + ZGLocalize.Text("ID_NotEnoughCoin"), Game.Screen);
        Game.Run("send errorPopup/OK OnClick", "send heartShopUI/Close OnClick", "wait 0.5");
        Assert.DoesNotContain("heartShopUI/", Game.Screen);
        ZGPlayerData._coin += 270;

        // On to the rest after the first boss, where the heart angel waits; falls there, each revived with a heart, until none is left.
        for (int i = 0; i < 200 && (ZGGamePlay.Stage < 2 || NpcSide(BLOCK_OBJECT.HEART_ANGEL) == null); i++) Hop();
        while (ZGPlayer.player.HEART_COUNT > 0)
        {
            ZGPlayer.player.SetState((int)CHARACTER_STATE_TYPE.DROP_DIE);
            Game.Run("wait 2.5", "send revivePopup/OK OnClick", "wait 1");
            for (int j = 0; j < 5 && NpcSide(BLOCK_OBJECT.HEART_ANGEL) == null; j++) Hop();
        }
        Assert.Equal(0, ZGPlayer.player.HEART_COUNT);
        int coins = ZGPlayerData._coin;
        Game.Run("send " + NpcSide(BLOCK_OBJECT.HEART_ANGEL) + " OnClick", "wait 1.5");
        foreach (var price in new[] { 50, 80, 100 })
        {
            Assert.Contains("heartShopUI/heartGroup/moneyLabel: " + price, Game.Screen);
            Game.Run("send heartShopUI/Buy OnClick", "wait 1.5");
            Assert.Equal(coins -= price, ZGPlayerData._coin);
        }
        Assert.Equal(3, ZGPlayer.player.HEART_COUNT);
        Assert.Contains("heartShopUI/soldOutObject/label", Game.Screen);
        Assert.DoesNotContain("heartShopUI/heartGroup", Game.Screen);
        Game.Run("send heartShopUI/Buy OnClick");
        Assert.Contains("heartShopUI/fulllabel", Game.Screen);
        Assert.Equal(coins, ZGPlayerData._coin);
    }

    [Fact]
    public void DailyQuestsAreAcceptedPlayedAndCompletedAndTheFifthRaisesTheTown()
    {
        Player();
        Visit(BLOCK_OBJECT.QUEST);
        Assert.Contains("questPopup/textLabel: " + ZGLocalize.Text("DQ01"), Game.Screen);
        Game.Run("send questPopup/Accept OnClick");
        Assert.Contains("DaliyQuestNofity/groupObject/countLabel: 0 / 1", Game.Screen);

        // DQ01: talk to the manager (N011).
        Visit(BLOCK_OBJECT.MANAGER, 1f);
        Assert.Contains("DaliyQuestNofity/groupObject/countLabel: 1 / 1", Game.Screen);
        FallAfterTheTown();
        Game.Run("send rePlay/Replay OnClick", "wait 1");
        Visit(BLOCK_OBJECT.QUEST);
        Assert.Contains("questPopup/QUEST_COMPLETE_5: +100", Game.Screen);
        Game.Run("send questPopup/Complete OnClick");
        Assert.Equal(100, ZGPlayerData._coin);
        Assert.DoesNotContain("DaliyQuestNofity/", Game.Screen);

        // The next three of the day (reach z 20, kill a slime, wait) are done; the fifth is to die once.
        EncryptedPlayerPrefs.SetInt("DAILY_QUEST_COMPLETE_COUNT", 4);
        Visit(BLOCK_OBJECT.QUEST);
        Assert.Contains("questPopup/textLabel: " + ZGLocalize.Text("DQ05"), Game.Screen);
        Game.Run("send questPopup/Accept OnClick");
        FallAfterTheTown();
        Game.Run("send rePlay/Replay OnClick", "wait 1");
        Visit(BLOCK_OBJECT.QUEST);
        Game.Run("send questPopup/Complete OnClick", "wait 1");
        Assert.Equal(200, ZGPlayerData._coin);
        Assert.Equal(1, ZGPlayerData._townLevel);
        Assert.Contains("UI Root/HideCharacter/sprite", Game.Screen);
        Assert.True(ZGPlayer.KEY_LOCK);
        Game.Run("wait 1");
        var camera = Scene.MainCamera.GetComponent<FollowCamera>();
        Assert.Equal("TownLevel1", camera.target.name);
        Assert.True(camera.target.activeInHierarchy);
        Game.Run("wait 8");
        Assert.Equal(ZGPlayer.player.gameObject, camera.target);
        Assert.False(ZGPlayer.KEY_LOCK);
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("SAVE_LOACAL_TOWN_LEVEL"));
        Assert.Equal(1, Game.Server.Users[Game.LoginId].TownLevel);
        Assert.Contains("PlayerInfo/scroeLabel: 0", Game.Screen);
    }
}
