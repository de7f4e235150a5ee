using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The run and hit mode, played from the town through the start's scene; the
// move buffs' auto play and a new run without the last run's fire.
public class RunTests
{
    static ZGPlayer Knight { get { return ZGPlayer.player; } }
    static ZGBlock Current { get { return ZGBlockManager._currentBlock; } }

    /// <summary>The side of the current block that holds the way on (not a wall, not a town NPC).</summary>
    static string Way()
    {
        var l = Current._leftScript;
        bool left = l != null && l._blockType != BLOCK_TYPE.WALL && l._monsterTRS == null;
        if (Current._blockType == BLOCK_TYPE.TOWN && Current._rightScript != null) left = l != null && (l._leftScript != null || l._rightScript != null);
        return left ? "Left" : "Right";
    }

    static ZGBlock Next { get { return Way() == "Left" ? Current._leftScript : Current._rightScript; } }

    static void Hop(string side = null) { Game.Run("send " + (side ?? Way()) + " OnClick", "wait 0.3"); }

    /// <summary>Puts an object on the next block, as the block's own roll would with only that weight.</summary>
    static ZGBlock Put(BLOCK_OBJECT type)
    {
        var next = Next;
        next._typeGroup = new List<ZGBlockTypeData> { new ZGBlockTypeData { _blockType = type, _percent = 100 } };
        next.SetBlockObjectType(1);
        return next;
    }

    /// <summary>A new player in the town, with no falling fire while the test plays.</summary>
    static void NewPlayer()
    {
        Game.NewPlayer();
        Game.NoFallingFire();
    }

    static GameObject TownPart(string name) { return ZGGamePlay.INSTANCE.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject; }

    [Fact]
    public void TheRunGoesThroughTheCastleAndEndsWithTheRevivePopupOrTheEndPopup()
    {
        NewPlayer();
        for (int i = 0; i < 14; i++) Hop();
        Assert.Equal("Castle1", Current.name);
        Assert.True(TownPart("CastleInside").activeSelf);
        Assert.Equal(0f, TownPart("CastleWall").GetComponent<SpriteRenderer>().color.a);
        Assert.False(TownPart("Outside").activeSelf);

        Hop();
        Assert.Equal("Out", Current.name);
        Game.Run("wait 0.5");
        Assert.False(TownPart("CastleInside").activeSelf);
        Assert.True(TownPart("Outside").activeSelf);
        Assert.Equal(1f, TownPart("CastleWall").GetComponent<SpriteRenderer>().color.a, 2);
        Assert.Contains(ZGGamePlay.BlockManager.transform.Cast<Transform>(), t => t.name.StartsWith("Pattern1"));
        Assert.Contains("PlayerInfo/scroeLabel: 15", Game.Screen);
        // Above the town the clouds that drifted off the screen show again in the next spawn.
        var hidden = ZGGamePlay.INSTANCE._cloudManager.GetComponentsInChildren<ZGCloud>(true).Where(c => !c.gameObject.activeSelf).ToList();
        Random.InitState(4);
        for (int i = 0; i < 50 && hidden.All(c => !c.gameObject.activeSelf); i++) Game.Run("wait 0.2");
        Assert.True(hidden.Count(c => c.gameObject.activeSelf) >= 2);

        // A weak block cracks under the knight and drops him.
        var weak = Next;
        weak.ChangeWeakBlock();
        Hop();
        Assert.Equal("b1-3", weak._spriteRenderer.sprite.name);
        Game.Run("wait 1");
        Assert.Equal("b1-4", weak._spriteRenderer.sprite.name);
        Game.Run("wait 1.5");
        Assert.Equal(CHARACTER_STATE_TYPE.DROP_DIE, Knight._charaterType);
        Assert.True(weak._child.localPosition.y < -0.2f);
        Game.Run("wait 2");
        Assert.Contains("UIManager/revivePopup/text: Revive with a heart?", Game.Screen);

        // A heart brings him back on a safe block ahead.
        Game.Run("send revivePopup/OK OnClick");
        Assert.Equal(2, Knight.HEART_COUNT);
        Assert.Contains("PlayerInfo/heartUI/heart2 [heart] fill 0", Game.Screen);
        Assert.Equal(CHARACTER_STATE_TYPE.LIFE, Knight._charaterType);
        Assert.DoesNotContain("revivePopup", Game.Screen);
        Assert.Equal(Current.transform.position, Knight.cachedTransform.position);

        // A hop to a side with no block is a fall; without a heart the end popup shows the run.
        Hop(Current._leftScript == null ? "Left" : "Right");
        Game.Run("wait 2.5", "send revivePopup/NO OnClick");
        int score = (int)Knight.cachedTransform.position.z - 1;
        Assert.Contains("UIManager/rePlay/score: " + score, Game.Screen);
        Assert.Contains("UIManager/rePlay/best: " + score, Game.Screen);
        Assert.Equal(score, ZGPlayerData._best);
        Assert.Equal(score, Game.Server.Users[Game.LoginId].Best);
        Assert.Equal(2, ZGPlayerData.GetQuestCNT("A009"));   // both falls count towards the fallen achievement

        // The end popup's ranking shows over it and closes back to it; Replay starts a new run.
        Game.Run("send rePlay/Rank OnClick", "wait 1");
        Assert.Contains("rankProc/list/grid/Rank Slot(Clone)", Game.Screen);
        Assert.DoesNotContain("rePlay/score", Game.Screen);
        Game.Run("send rankProc/Close OnClick");
        Assert.Contains("UIManager/rePlay/score: " + score, Game.Screen);
        Game.Run("send rePlay/Replay OnClick", "wait 1");
        Assert.Contains("PlayerInfo/scroeLabel: 0", Game.Screen);
        Assert.Contains("PlayerInfo/bestLabel: " + score, Game.Screen);
        Assert.Equal(3, Knight.HEART_COUNT);
        Assert.DoesNotContain("rePlay/score", Game.Screen);
    }

    [Fact]
    public void MonstersAndTheBossTakeHitsTheBossKillChangesTheStageAndFiveKillsLevelUp()
    {
        NewPlayer();
        ZGGamePlay.Stage = 6;
        var boss = Put(BLOCK_OBJECT.BOSS)._monsterTRS.GetComponent<ZGMonster>();
        Hop();
        Assert.Equal(0f, Knight.cachedTransform.position.z);
        Assert.Equal(19, boss._monsterData.HP);
        Assert.Contains("PlayerDamage/Damage(Clone)/label: 11", Game.Screen);
        Assert.Contains("/HP M Sprite(Clone)#1 [hp_gauge]", Game.Screen);

        Hop();
        Hop();
        Assert.Equal(7, ZGGamePlay.Stage);
        Assert.Contains("UIManager/bossKillEffect/sprite [stage clear_", Game.Screen);
        Assert.Contains("PlayerInfo/coinLabel: 10", Game.Screen);
        Game.Run("wait 1.5");
        Assert.True(ZGGamePlay.INSTANCE._snowWeather.activeSelf);
        Assert.Equal("map7", ZGGamePlay.INSTANCE.GetComponentInChildren<ZGBackGroundMap>()._mapSprite.sprite.name);
        Assert.Equal("stage7", GameObject.Find("ZGSoundMgr").GetComponents<AudioSource>().First(s => s.loop).clip.name);
        Game.Run("wait 3");
        Assert.DoesNotContain("bossKillEffect", Game.Screen);
        Assert.DoesNotContain("Damage(Clone)", Game.Screen);

        // The boss was the first kill; four slimes more make five and the knight's level rises.
        Hop();
        for (int i = 0; i < 4; i++)
        {
            Assert.Contains("levelValueLabel: 1", Game.Screen);
            Put(BLOCK_OBJECT.MONSTER);
            Hop();
            Hop();
        }
        Assert.Equal(5, Knight._playerData.TOTAL_KILL_COUNT);
        Assert.Contains("PlayerInfo/levelValueLabel: 2", Game.Screen);
        Assert.True(Knight._buffFontEffect._fontpSprite.gameObject.activeSelf);

        // Past the last stage slot (after the tenth boss), a block that builds the way on builds it
        // with the last slot's patterns.
        int built = ZGGamePlay.BlockManager.transform.childCount;
        ZGGamePlay.Stage = 11;
        Next._isMake = true;
        Hop();
        Assert.True(ZGGamePlay.BlockManager.transform.childCount > built);

        // Out of the town on the last stage: a normal block drops after that stage's own wait.
        ZGGamePlay.Stage = 10;
        ZGGamePlay.BlockManager._blockPatterns[9]._dropWaitTimeSpd = 0.5f;
        for (int i = 0; i < 15 && Current.name != "Out"; i++) Hop();
        Hop();
        Game.Run("wait 3");
        Assert.Equal(CHARACTER_STATE_TYPE.DROP_DIE, Knight._charaterType);
    }

    [Fact]
    public void ChestsMimicsCoinsAngelsDevilsTrapsAndFallingFireMeetTheKnight()
    {
        NewPlayer();
        int coin = 0;
        var chest = Put(BLOCK_OBJECT.CHEST);
        chest._chestTRS.SendMessage("Init", true);
        Hop();
        Assert.Matches(@"UIManager/actionCoinLabel\(Clone\)(#\d+)?: \+3", Game.Screen);
        Assert.True(Knight._coin >= coin + 3);
        coin = Knight._coin;
        Assert.True(chest._chestTRS == null);

        // A mimic takes three hits, sending the knight back each time.
        var mimic = Put(BLOCK_OBJECT.CHEST);
        mimic._chestTRS.SendMessage("Init", false);
        float z = Knight.cachedTransform.position.z;
        for (int i = 0; i < 3; i++) Hop();
        Assert.Equal(z, Knight.cachedTransform.position.z);
        Assert.True(mimic._chestTRS == null);
        Assert.Equal(1, Knight._playerData.TOTAL_KILL_COUNT);
        Hop();

        Put(BLOCK_OBJECT.COIN);
        Hop();
        Assert.True(Knight._coin > coin);
        Assert.Contains("PlayerInfo/coinLabel: " + Knight._coin, Game.Screen);

        // A devil reverses the next hops; an angel shields from the trap for a while.
        Random.InitState(26);
        var devil = Put(BLOCK_OBJECT.ANGEL)._angelTRS.GetComponent<ZGAngel>();
        Assert.Equal(PLAYER_BUFF.REVERSE, (PLAYER_BUFF)devil._buffIcon.GetInteger("Change"));
        Hop();
        Assert.Equal(PLAYER_BUFF.REVERSE, Knight._buffData[2].BUFF);
        var way = Next;
        Hop(Way() == "Left" ? "Right" : "Left");
        Assert.Equal(way, Current);
        Game.Run("wait 5");
        Random.InitState(21);
        var angel = Put(BLOCK_OBJECT.ANGEL)._angelTRS.GetComponent<ZGAngel>();
        Assert.Equal(PLAYER_BUFF.SHIELD, (PLAYER_BUFF)angel._buffIcon.GetInteger("Change"));
        Hop();
        Assert.Equal(PLAYER_BUFF.SHIELD, Knight._buffData[0].BUFF);
        Put(BLOCK_OBJECT.TRAP);
        Hop();
        Game.Run("wait 3");
        Assert.Equal(CHARACTER_STATE_TYPE.LIFE, Knight._charaterType);
        Game.Run("wait 4");
        Assert.Equal(CHARACTER_STATE_TYPE.FIRE_DIE, Knight._charaterType);
        Game.Run("wait 2");
        Assert.Contains("UIManager/revivePopup/text", Game.Screen);

        // The next run: a fire falls on the knight.
        Game.Run("send revivePopup/NO OnClick", "send rePlay/Replay OnClick");
        Hop();
        var missiles = ZGGamePlay.INSTANCE._missileManager;
        missiles.OnFire();
        var fire = missiles.GetComponentsInChildren<ZGMissile>().First(m => m.gameObject.activeSelf);
        Game.Run("wait 0.1");
        fire.transform.position = Knight.cachedTransform.position + Vector3.up * 0.2f;
        Game.Run("wait 1");
        Assert.Equal(CHARACTER_STATE_TYPE.FIRE_DIE, Knight._charaterType);
        Game.Run("wait 2");
        Assert.Contains("UIManager/revivePopup/text", Game.Screen);

        // A fire still falling when the run ends is gone from the next run.
        missiles.OnFire();
        Game.Run("send revivePopup/NO OnClick", "send rePlay/Replay OnClick", "wait 0.1");
        Assert.DoesNotContain(missiles.GetComponentsInChildren<ZGMissile>(true), m => m.gameObject.activeSelf);

        // A fire that falls past the bottom of the screen is put away there.
        missiles.OnFire();
        fire = missiles.GetComponentsInChildren<ZGMissile>().First(m => m.gameObject.activeSelf);
        for (int i = 0; i < 60 && fire.gameObject.activeSelf; i++) Game.Run("wait 0.1");
        Assert.False(fire.gameObject.activeSelf);
        Assert.InRange(Camera.main.WorldToViewportPoint(fire.transform.position).y, -0.1f, 0f);
    }

    /// <summary>The buff shop's button that buys the buff.</summary>
    static string BuffButton(SHOP_BUFF buff) { return buff + "/buttonImage"; }

    [Fact]
    public void AMoveBuffCarriesTheKnightToItsStageAndTheTownsButtonsStayAway()
    {
        NewPlayer();
        ZGPlayerData._coin = 1000;
        ZGPlayerData._best = ZGDataContainer.GetMonsterBoss(1).APPEAR;
        // Up the town to the buff shop NPC (the 13th), on the left.
        for (int i = 0; i < 12; i++) Hop();
        Hop("Left");
        Game.Run("wait 3");
        Assert.DoesNotContain("[UI_face_slime king]", Game.Screen);
        Game.Run("send " + BuffButton(SHOP_BUFF.MOVE_2) + " OnClick", "send buffShopUI/shop/Close OnClick");
        Assert.Equal(0, ZGPlayerData._coin);
        Assert.DoesNotContain("UI Root/Town/", Game.Screen);

        // He hops by himself to the stage of the buff, a few seconds away.
        for (int i = 0; i < 40 && Knight._isAuto; i++) Game.Run("wait 0.25");
        Assert.Equal(2, ZGGamePlay.Stage);
        Assert.False(Knight._isAuto);
        Assert.Equal(CHARACTER_STATE_TYPE.LIFE, Knight._charaterType);
        Assert.DoesNotContain("UI Root/Town/", Game.Screen);
    }

    static string ScarecrowSide()
    {
        var r = Current._rightScript;
        return r != null && r._monsterTRS != null && r._monsterTRS.GetComponent<ZGScarecrow>() != null ? "Right" : "Left";
    }

    static int HitModeBlocks { get { return ZGGamePlay.BlockManager.transform.Cast<Transform>().Count(t => t.name.StartsWith("HitModePattern")); } }

    static float Timer { get { return float.Parse(ZGHitModTimerUI.FindObjectOfType<ZGHitModTimerUI>()._timerLabel.text.Replace(':', '.'), System.Globalization.CultureInfo.InvariantCulture); } }

    /// <summary>From the town's start: to the scarecrow, hits it, and steps onto the first hit-mode block.</summary>
    static void IntoHitMode()
    {
        for (int i = 0; i < 11; i++) Hop();
        Assert.Contains("ScarecrowTalk/label: " + ZGLocalize.Text("ID_READY"), Game.Screen);
        string side = ScarecrowSide();
        Hop(side);
        Assert.Equal(81, HitModeBlocks);
        Game.Run("wait 1.5");
        Assert.DoesNotContain("ScarecrowTalk", Game.Screen);
        Hop(side);
        for (int i = 0; i < 4 && ZGGamePlay.GameMode != GAME_MODE.HITMODE; i++) Hop("Right");
        Assert.Equal(GAME_MODE.HITMODE, ZGGamePlay.GameMode);
        Assert.Contains("HitModeTimer/timerLabel: 29:", Game.Screen);
    }

    [Fact]
    public void TheScarecrowOpensHitModeWhenTheServerAllowsItsTimerRunsOutOrItIsClearedAndTheResultIsUploaded()
    {
        string device = Game.Launch();
        Game.Register(Game.NewId(), "secret1");
        Game.CloseBootPopups();
        Game.NoFallingFire();
        var user = Game.Server.Users[Game.LoginId];
        IntoHitMode();

        // A kill adds time; then time runs out.
        float before = Timer;
        Game.Run("send HitTarget OnClick", "wait 0.3");
        Assert.True(Timer > before);
        Game.Run("wait 35");
        Assert.Equal(CHARACTER_STATE_TYPE.BLOCK_DIE, Knight._charaterType);
        Assert.Contains("UIManager/rePlay/score: 13", Game.Screen);
        Assert.Equal(13, user.LastHitCount);
        Assert.True(user.NextHitMode > System.DateTime.Now.AddMinutes(50));

        // Now the scarecrow tells the wait and takes hits without opening hit mode.
        Game.Run("send rePlay/Replay OnClick");
        Assert.Matches("ScarecrowTalk/label: (00:59|01:00)", Game.Screen);
        for (int i = 0; i < 11; i++) Hop();
        Hop(ScarecrowSide());
        Assert.Equal(0, HitModeBlocks);

        // An hour later (the server's wait over), the next start: hit mode is cleared at the gold scarecrow.
        user.NextHitMode = System.DateTime.MinValue;
        Game.Launch(device);
        Game.Run("wait 1.5", "send touchToScreen OnClick", "wait 2");
        Game.CloseBootPopups();
        Game.NoFallingFire();
        IntoHitMode();
        for (int i = 0; i < 30 && Knight._charaterType == CHARACTER_STATE_TYPE.LIFE; i++) Game.Run("send HitTarget OnClick", "wait 0.3");
        Assert.Equal(CHARACTER_STATE_TYPE.HIT_MODE_CLEAR, Knight._charaterType);
        Assert.Contains("UIManager/bossKillEffect/sprite [stage clear_", Game.Screen);
        Game.Run("wait 3.5");
        Assert.Contains("UIManager/rePlay/score: 19", Game.Screen);
        Assert.Equal(19, user.LastHitCount);
    }
}
