// The start: the play field of the scene: ZGGamePlay with the player, the block manager and its
// patterns, clouds, fire missiles, the background map, the weather and the play input buttons.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scene
{
    public static GameObject GamePlayInput;

    /// <summary>Adds T, lets setup set what the inspector would, then wires the rest.</summary>
    static T With<T>(GameObject go, Action<T> setup) where T : Component
    {
        var c = go.AddComponent<T>();
        // The steps run in this order: Share comes before setup, and Fill comes after it, so every
        // field that setup assigns is already in place when Wire.Fill walks the object's
        // transform.
        Wire.Share(c);
        setup(c);
        Wire.Fill(c, go.transform);
        return c;
    }

    /// <summary>An NGUI button that calls method on target when it gets "OnClick".</summary>
    static UIButton Button(GameObject parent, string name, MonoBehaviour target, string method, bool active = true)
    {
        // The button sits on a new child of parent, not on parent itself; with active false that
        // child starts hidden.
        var button = Child(parent, name, active).AddComponent<UIButton>();
        button.onClick.Add(new EventDelegate(target, method));
        return button;
    }

    static void BuildGamePlay()
    {
        var root = Root("GamePlay");
        var gamePlay = Shared(root.AddComponent<ZGGamePlay>());
        // The player is built first because the camera target and both input groups point at it.
        var player = BuildPlayer(root);
        MainCamera.GetComponent<FollowCamera>().target = player.gameObject;
        MainCamera.gameObject.AddComponent<ZGTraceTownCamera>();

        var blocks = Shared(With<ZGBlockManager>(Child(root, "BlockManager"), m =>
        {
            m._startPattern = Patterns["StartPattern"];
            m._safePattern = Patterns["SafePattern"];
            m._jumpPattern = Patterns["JumpPattern"];
            m._hitModePattern = Patterns["HitModePattern"];
            m._hidePattern = Patterns["HidePattern"];
            m._bossPatterns = new[] { Patterns["BossPattern"] };
            // ToList copies StagePatterns into a new list, so the manager's list and StagePatterns
            // stay separate.
            m._blockPatterns = StagePatterns.ToList();
        }));

        var clouds = Child(root, "CloudManager");
        // The six clouds are made before the manager, so they are already children of CloudManager
        // when With runs Wire.Fill over its transform.
        for (int i = 0; i < 6; i++)
            With<ZGCloud>(Child(clouds, "Cloud" + i), c => c._spriteRender = c.gameObject.AddComponent<SpriteRenderer>());
        var cloudManager = With<ZGCloudManager>(clouds, c =>
        {
            c._sprites = new[] { new Sprite("cloud1"), new Sprite("cloud2") };
            c._darkSprites = new[] { new Sprite("cloud_dark1") };
            c._moveSpd = new[] { 0.05f, 0.1f };
            c._directions = new[] { Vector3.left, Vector3.right };
        });

        var missiles = With<ZGMissileManager>(Child(root, "MissileManager"), m => m._firePrefab = Prefab("Fire"));
        With<ZGBackGroundMap>(Child(root, "BackGroundMap"), m =>
        {
            // Range(1, 10) yields 1 to 10, so the stage sprites are named map1 through map10.
            m._stageSprite = Enumerable.Range(1, 10).Select(i => new Sprite("map" + i)).ToArray();
            m._mapSprite = Child(m, "map").AddComponent<SpriteRenderer>();
        });

        GamePlayInput = Child(root, "Input");
        var normal = Child(GamePlayInput, "NormalInput");
        Button(normal, "Left", player, "Clk_Left");
        Button(normal, "Right", player, "Clk_RIght");
        // HitInput starts inactive, and ZGHitModeInput gets the UI camera; its HitTarget button
        // calls the same player method as the Right button.
        var hit = Child(GamePlayInput, "HitInput", false);
        hit.AddComponent<ZGHitModeInput>()._uiCamera = UICamera;
        Button(hit, "HitTarget", player, "Clk_RIght");

        gamePlay._player = player;
        gamePlay._blockManager = blocks;
        gamePlay._cloudManager = cloudManager;
        gamePlay._missileManager = missiles;
        gamePlay._normalInput = normal;
        gamePlay._hitInput = hit;
        // The explicit assignments above come first, and Fill runs over the root last, after all
        // the manager children exist.
        Wire.Fill(gamePlay, root.transform);
    }

    static ZGPlayer BuildPlayer(GameObject root)
    {
        var go = Child(root, "Player");
        MainCamera.GetComponent<FollowCamera>().Let(f => Shared(f));
        var sprite = Child(go, "sprite");
        sprite.AddComponent<SpriteRenderer>();
        sprite.AddComponent<Rigidbody2D>();
        sprite.AddComponent<BoxCollider2D>();
        var animator = sprite.AddComponent<Animator>();
        sprite.AddComponent<ZGPlayerAnimatiolnEvent>();
        var weapon = Child(Child(go, "weaponHolder"), "weapon").AddComponent<SpriteRenderer>();
        return Shared(With<ZGPlayer>(go, p =>
        {
            p._spriteRender = sprite.GetComponent<SpriteRenderer>();
            p._animator = animator;
            p._weaponSpriteRenderer = weapon;
            // The loop uses the length of the _buffData array the player already has; each entry
            // is replaced by new data whose effect is a hidden child, e.g. buffEffect0.
            for (int i = 0; i < p._buffData.Length; i++)
            {
                var effect = Child(go, "buffEffect" + i, false);
                effect.AddComponent<SpriteRenderer>();
                effect.AddComponent<ParticleSystem>();
                p._buffData[i] = new ZGBUFFData { _effectObject = effect };
            }
            foreach (var name in new[] { "_buffFontEffect", "_buffFontEffect_powerUP", "_buffFontEffect_powerDown" })
            {
                var font = Child(go, Wire.NameOf(name));
                // The cast gives the conditional a common type; only the two suffixed field names
                // get their subclass, and any other name gets the base effect.
                var c = name == "_buffFontEffect_powerUP" ? font.AddComponent<ZGBuffFontEffect_PowerUp>()
                    : name == "_buffFontEffect_powerDown" ? font.AddComponent<ZGBuffFontEffect_PowerDown>() : (ZGBuffFontEffect)font.AddComponent<ZGBuffFontEffect>();
                c._fontpSprite = Child(font, "sprite", false).AddComponent<SpriteRenderer>();
                // Wire.Set stores the effect into the player's field that has this name, and
                // Wire.NameOf supplies the child's name.
                Wire.Set(p, name, c);
            }
        }));
    }
}
