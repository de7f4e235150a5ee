// The start: the prefabs that the game loads by name (Resources "Prefab/<name>", "ZGLocal",
// "BundleVersion"), built in code as assets. The sheet loaders are loaded from src/Resources/Data
// as the editor's import would; missing art is a blank placeholder named from
// src/Resources/Placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static partial class Scene
{
    static GameObject Asset(string path, string name = null)
    {
        // The object is named after the last path segment and registered under the full path, e.g.
        // "Prefab/Fire" gives an object named "Fire".
        var go = new GameObject(name ?? Path.GetFileName(path));
        Resources.Register(path, go);
        return go;
    }

    /// <summary>A prefab "Prefab/name" whose root carries T, wired.</summary>
    static T P<T>(string name) where T : Component { return Add<T>(Asset("Prefab/" + name)); }

    static TextAsset Text(string path)
    {
        // The path is relative to Resources.Root, and the asset's name drops the extension, e.g.
        // "Data/Knight.csv" is named "Knight".
        return new TextAsset(File.ReadAllText(Path.Combine(Resources.Root, path))) { name = Path.GetFileNameWithoutExtension(path) };
    }

    static IEnumerable<string> Names(string list)
    {
        // Each line is trimmed, and empty lines and lines starting with '#' are skipped.
        return File.ReadAllLines(Path.Combine(Resources.Root, "Placeholders", list)).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#"));
    }

    static T Load<T>(GameObject go, string csv) where T : ZKCSVReader
    {
        var loader = go.AddComponent<T>();
        // This only attaches the sheet; the caller runs Load after setting anything else the
        // loader needs.
        loader._csvFile = Text("Data/" + csv + ".csv");
        return loader;
    }

    /// <summary>
    /// Placeholder art is registered first, then the sheets are read, then localisation and version
    /// data, and the object and block prefabs are built last.
    /// </summary>
    static void BuildPrefabs()
    {
        // Placeholder art: blank assets with the names the game asks for.
        foreach (var sound in Names("Sounds.txt")) Resources.Register("Sound/" + sound, new AudioClip(Path.GetFileName(sound)));
        var spriteLoad = P<ZGSpriteLoad>("SpriteLoad");
        spriteLoad._spriteList = Names("Sprites.txt").Select(n => new Sprite(n)).ToList();
        var ctrlLoad = P<ZGControllerLoad>("CTRL Loader");
        ctrlLoad._controllerList = Names("Controllers.txt").Select(n => new RuntimeAnimatorController(n)).ToList();

        // The sheets.
        var excel = Asset("Prefab/ExcelData");
        // All twelve loaders are components on the one ExcelData asset, and each reads its own csv
        // from Data.
        var loaders = new ZKCSVReader[]
        {
            Load<ZGExcelLoader_Knight>(excel, "Knight"), Load<ZGExcelLoader_Weapon>(excel, "Weapon"),
            Load<ZGExcelLoader_Monster>(excel, "Monster"), Load<ZGExcelLoader_HitMonster>(excel, "HitMonster"),
            Load<ZGExcelLoader_Block>(excel, "Block"), Load<ZGExcelLoader_Trap>(excel, "Trap"),
            Load<ZGExcelLoader_Sound>(excel, "Sound"), Load<ZGExcelLoader_Achivement>(excel, "Achivement"),
            Load<ZGExcelLoader_Country>(excel, "Country"), Load<ZGExcelLoader_DailyQuest>(excel, "DailyQuest"),
            Load<ZGExcelLoader_DailyQuestTown>(excel, "DailyQuestTown"), Load<ZGExcelLoader_FBQuest>(excel, "FBQuest"),
        };
        foreach (var loader in loaders) loader.Load();

        // Localisation: one SOLRINIALocalize per language, and the NPC talk per language.
        var languages = new[] { SystemLanguage.Estonian, SystemLanguage.English };
        var local = Asset("ZGLocal");
        var localize = local.AddComponent<ZGLocalize>();
        // One child object per language, each loaded at once from Localize/<language>.csv; the
        // array keeps the order of languages.
        localize._solriniaLocalizePrefab = languages.Select(l =>
        {
            var go = new GameObject("Localize " + l);
            var sheet = go.AddComponent<SOLRINIALocalize>();
            sheet._systemLanguageType = l;
            sheet._csvFile = Text("Localize/" + l + ".csv");
            sheet.Load();
            return go.transform;
        }).ToArray();
        var talk = new GameObject("Talk");
        foreach (var l in languages)
        {
            // Both loaders sit on the same Talk object and read the same csv; only _systemLanguage
            // differs, and it is set before Load.
            var loader = Load<ZGExcelLoader_DaliyQuestTalk>(talk, "DaliyQuestTalk");
            loader._systemLanguage = l;
            loader.Load();
        }
        localize._talkDataPrefab = talk.transform;

        var version = Asset("BundleVersion").AddComponent<ZGBundleVersionData>();
        // Only lines with exactly one '=' count, and keys and values are trimmed. A repeated key
        // makes ToDictionary throw, and a missing key throws on the lookups below.
        var values = File.ReadAllLines(Path.Combine(Resources.Root, "BundleVersion.txt")).Select(l => l.Split('=')).Where(kv => kv.Length == 2).ToDictionary(kv => kv[0].Trim(), kv => kv[1].Trim());
        version.BundleVersion = values["BundleVersion"];
        version.BundleID = values["BundleID"];

        Asset("Prefab/GAv4").AddComponent<GoogleAnalyticsV3>();
        BuildObjectPrefabs();
        BuildBlockPrefabs();
    }

    /// <summary>A character prefab: the component on the root, its sprite and animator on children.</summary>
    static T Character<T>(string name) where T : ZGCharacter
    {
        var go = Asset("Prefab/" + name);
        var sprite = Child(go, "sprite").AddComponent<SpriteRenderer>();
        var c = go.AddComponent<T>();
        c._spriteRender = sprite;
        // Every public Animator field of T gets the sprite child's Animator, so all of them point
        // at one component.
        foreach (var f in typeof(T).GetFields().Where(f => f.FieldType == typeof(Animator)))
            f.SetValue(c, sprite.gameObject.GetComponent<Animator>() ?? sprite.gameObject.AddComponent<Animator>());
        // Only a Transform field named _thisTRS gets the root's transform.
        foreach (var f in typeof(T).GetFields().Where(f => f.FieldType == typeof(Transform) && f.Name == "_thisTRS"))
            f.SetValue(c, go.transform);
        // Fill runs after the sprite, the animator and the root transform have been set by hand.
        Wire.Fill(c, go.transform);
        return c;
    }

    static void BuildObjectPrefabs()
    {
        Character<ZGCoin>("Coin");
        Character<ZGMonster>("Monster");
        Character<ZGChest>("Chest");
        Character<ZGAngel>("Angel_Devil");
        Character<ZGSoldier>("Soldier");
        Character<ZGScarecrow>("Scarecrow");
        Character<ZGBuffShopNPC>("BuffShopNPC");
        Character<ZGSweetKnight>("SweetKnight");
        var town = new Dictionary<string, BLOCK_OBJECT>
        {
            { "TOWN_WARP", BLOCK_OBJECT.WARP }, { "TOWN_RANK", BLOCK_OBJECT.RANK }, { "TOWN_TIP", BLOCK_OBJECT.TIP },
            { "TOWN_UPGRADE_SHOP", BLOCK_OBJECT.UPGRADE_SHOP }, { "TOWN_ACHIVEMENT", BLOCK_OBJECT.ACHIVEMENT },
            { "TOWN_PRESENT", BLOCK_OBJECT.PRESENT }, { "TOWN_GAMBLE", BLOCK_OBJECT.GAMBLE }, { "TOWN_QUEST", BLOCK_OBJECT.QUEST },
            { "TOWN_EVENT", BLOCK_OBJECT.EVENT }, { "TOWN_MANAGER", BLOCK_OBJECT.MANAGER }, { "TOWN_HEARTANGEL", BLOCK_OBJECT.HEART_ANGEL },
        };
        // Each entry becomes a prefab named after its key, e.g. "Prefab/TOWN_WARP", and its type
        // selects its talk-sheet id.
        foreach (var npc in town)
        {
            var c = Character<ZGTownNPC>(npc.Key);
            // _animator is the sprite child's Animator set by Character, so the mark becomes a
            // child of the sprite.
            Child(c._animator, "mark").AddComponent<Animator>();
            c._objectTYpe = npc.Value;
            c.NPC_ID = TownNpcId(npc.Value);
        }

        var fire = P<ZGTrap_Fire>("Fire_Trap");
        fire._particle = Child(fire, "particle").AddComponent<ParticleSystem>();
        P<ZGTrap_Pike>("Pike_Trap");
        var missile = P<ZGMissile>("Fire");
        missile._spherecollider = missile.gameObject.AddComponent<SphereCollider>();
        Child(missile, "particle").AddComponent<ParticleSystem>();

        foreach (var flag in new[] { "Pennant", "Pennant_BOSS", "Pennant_START", "go image" }) Asset("Prefab/" + flag).AddComponent<SpriteRenderer>();
        P<ZGWWWFriendSprite>("FriendAlbum");
        P<ZGWWWImage>("WWWImage").gameObject.AddComponent<UIDragScrollView>();
        P<ZGDamageItem>("Damage");
        Asset("Prefab/Change").AddComponent<SpriteRenderer>();
        // The heart drop gets a 3D Rigidbody that falls under gravity.
        Asset("Prefab/HeartDropObject").AddComponent<Rigidbody>().useGravity = true;
        Asset("Prefab/Arrow").AddComponent<SpriteRenderer>();

        var label = Asset("Prefab/NPC Name");
        Add<NGUILabelChange>(Child(label, "name"));
        P<ZGMonsterHpGauge>("MonsterHPGauge");
        foreach (var hp in new[] { "HP S Sprite", "HP M Sprite", "HP L Sprite" }) Asset("Prefab/" + hp).AddComponent<UISprite>();
        P<ZGGiftCoinLabelEffect>("GiftCoin Action Label");
        P<ZGCountryCodeSlot>("CountrySlot");
        P<ZGMailBoxSlot>("Mail Item Slot");
        P<ZGCharacterSlot>("Character Slot");
        P<ZGCharacterSlot>("Character Slot_BUFF");
        // These amounts must match CoinPacks in SceneTown, because PrefabsTown looks these prefabs
        // up by the same names.
        foreach (var coin in new[] { 900, 4500, 9800, 15000, 30000, 50700, 101000 }) P<ZGCharacterSlot>("Character quadarex Slot_COIN" + coin);
        P<ZGRankSlot>("Rank Slot");
        P<ZGRankSlot_Honor>("Rank Slot_Honor");
        var achive = P<ZGAchivementSlot>("Achivement Slot");
        // The trophies are UISprite children named trophy1 to trophy3.
        achive._tropi = Enumerable.Range(1, 3).Select(i => Child(achive, "trophy" + i).AddComponent<UISprite>()).ToArray();
        var buffSlot = P<ZGShopBuffSlot>("BuffShop Slot");
        // The collider goes on the button image, which PrefabsMenus later makes into the Buy
        // button.
        buffSlot._buttonCollider = buffSlot._buttonImage.gameObject.AddComponent<BoxCollider>();
        // The lock sprite and the lock time label are moved under their groups, so they show and
        // hide with those groups.
        buffSlot._lockBossSprite.transform.SetParent(buffSlot._lockGroup.transform, false);
        buffSlot._lockTimeLabel.transform.SetParent(buffSlot._lockTImeGroup.transform, false);
        P<ZGLanguageSlot>("Language Slot");
    }

    /// <summary>The NPC id of a town NPC, as the talk sheet names it.</summary>
    static string TownNpcId(BLOCK_OBJECT type)
    {
        switch (type)
        {
            case BLOCK_OBJECT.WARP: return "N001";
            case BLOCK_OBJECT.TIP: return "N002";
            case BLOCK_OBJECT.RANK: return "N003";
            case BLOCK_OBJECT.UPGRADE_SHOP: return "N004";
            case BLOCK_OBJECT.ACHIVEMENT: return "N005";
            case BLOCK_OBJECT.PRESENT: return "N007";
            case BLOCK_OBJECT.GAMBLE: return "N008";
            case BLOCK_OBJECT.QUEST: return "N009";
            case BLOCK_OBJECT.EVENT: return "N010";
            case BLOCK_OBJECT.MANAGER: return "N011";
            // Any type not listed here gets this id; among the town NPCs that is only HEART_ANGEL.
            default: return "N014";
        }
    }
}
