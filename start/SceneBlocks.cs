// The start: the block patterns of ZGBlockManager, built in code as prefabs. A pattern is a row of
// blocks one step apart (ZGBlockManager.NextPos), each linked to the next on its left or right; the
// start pattern is the town, with the NPCs on side blocks and the castle and the run's start block
// ("Castle1", "Out") named as ZGBlockManager.Init looks them up.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scene
{
    static readonly Dictionary<string, ZGBlockPattern> Patterns = new Dictionary<string, ZGBlockPattern>();
    public static ZGBlockPatternContainer[] StagePatterns;

    sealed class PatternBuilder
    {
        public readonly GameObject Root;
        public readonly ZGBlockPattern Pattern;
        readonly List<ZGBlock> _blocks = new List<ZGBlock>();

        public PatternBuilder(string name)
        {
            Root = new GameObject(name);
            Pattern = Root.AddComponent<ZGBlockPattern>();
            Patterns[name] = Pattern;
        }

        /// <summary>A block one step from "from" on the given side (the first block sits at the origin).</summary>
        public ZGBlock Block(ZGBlock from, bool left, BLOCK_TYPE type, params BLOCK_OBJECT[] objects)
        {
            var go = Wire.Child(Root.transform, "Block" + _blocks.Count);
            go.transform.localPosition = from == null ? Vector3.zero : ZGBlockManager.NextPos(from.transform.localPosition, left);
            var child = Wire.Child(go.transform, "child");
            // the art of a block whose sprite the stage does not set (SetNextBlockSprite): town, strong, wall
            child.AddComponent<SpriteRenderer>().sprite = new Sprite(type.ToString().ToLowerInvariant());
            child.AddComponent<BoxCollider2D>();
            var block = go.AddComponent<ZGBlock>();
            block._child = child.transform;
            block._blockType = type;
            block._typeGroup = objects.Select(o => new ZGBlockTypeData { _blockType = o, _percent = 100 }).ToList();
            if (from != null)
            {
                if (left) from._left = go.transform; else from._right = go.transform;
            }
            _blocks.Add(block);
            return block;
        }

        /// <summary>A row of blocks along the sides given ("L"/"R"), each rolling its object from the weights.</summary>
        public ZGBlock Row(ZGBlock from, string sides, BLOCK_TYPE type, List<ZGBlockTypeData> weights)
        {
            foreach (var side in sides)
            {
                from = Block(from, side == 'L', type);
                from._typeGroup = weights.Select(w => new ZGBlockTypeData { _blockType = w._blockType, _percent = w._percent }).ToList();
            }
            return from;
        }

        /// <summary>The block list, with the pattern's last (exit) block last.</summary>
        public ZGBlockPattern Done(ZGBlock last)
        {
            _blocks.Remove(last);
            _blocks.Add(last);
            Pattern._blockList = _blocks.ToArray();
            Pattern._levelInfo = Pattern._levelInfo ?? new tagTownLevel[0];
            return Pattern;
        }
    }

    static List<ZGBlockTypeData> Weights(params (BLOCK_OBJECT type, int percent)[] weights)
    {
        return weights.Select(w => new ZGBlockTypeData { _blockType = w.type, _percent = w.percent }).ToList();
    }

    static void BuildBlockPrefabs()
    {
        BuildTownPattern();

        var run = Weights((BLOCK_OBJECT.NONE, 55), (BLOCK_OBJECT.MONSTER, 15), (BLOCK_OBJECT.COIN, 12), (BLOCK_OBJECT.CHEST, 6),
            (BLOCK_OBJECT.TRAP, 6), (BLOCK_OBJECT.ANGEL, 6));
        var none = Weights((BLOCK_OBJECT.NONE, 100));
        StagePatterns = new ZGBlockPatternContainer[10];
        for (int stage = 1; stage <= 10; stage++)
        {
            var a = new PatternBuilder("Pattern" + stage + "A");
            var first = a.Row(null, "L", BLOCK_TYPE.NORMAL, none);
            var mid = a.Row(first, "RL", BLOCK_TYPE.NORMAL, run);
            // the way on to the left, where a revive puts the knight (ZGPlayer.Revive); the wall after
            // it, as FindBlock takes the first child at a depth
            var aLast = a.Row(mid, "LRL", BLOCK_TYPE.NORMAL, run);
            a.Block(mid, false, BLOCK_TYPE.WALL);
            var b = new PatternBuilder("Pattern" + stage + "B");
            var weak = b.Row(b.Row(null, "L", BLOCK_TYPE.NORMAL, none), "L", BLOCK_TYPE.WEAK, none);
            StagePatterns[stage - 1] = new ZGBlockPatternContainer
            {
                _blockPattern = new[] { a.Done(aLast), b.Done(b.Row(weak, "RLR", BLOCK_TYPE.NORMAL, run)) },
            };
        }

        var boss = new PatternBuilder("BossPattern");
        var bossStart = boss.Row(null, "L", BLOCK_TYPE.NORMAL, none);
        bossStart._isBossStart = true;
        var bossBlock = boss.Block(bossStart, false, BLOCK_TYPE.STRONG, BLOCK_OBJECT.BOSS);
        boss.Done(boss.Row(bossBlock, "L", BLOCK_TYPE.STRONG, none));

        var safe = new PatternBuilder("SafePattern");
        var safeRest = safe.Row(safe.Row(null, "L", BLOCK_TYPE.STRONG, none), "R", BLOCK_TYPE.STRONG, none);
        var safeLast = safe.Row(safeRest, "L", BLOCK_TYPE.STRONG, none);
        safeLast._isMake = true;
        // The heart angel waits beside the rest after a boss, after the way on (FindBlock): hearts are sold per
        // stage (ZGHeartShopUI, ZGGamePlay.Stage).
        safe.Block(safeRest, false, BLOCK_TYPE.STRONG, BLOCK_OBJECT.HEART_ANGEL);
        safe.Done(safeLast);

        var jump = new PatternBuilder("JumpPattern");
        jump.Done(jump.Row(null, "LRL", BLOCK_TYPE.STRONG, none));

        var hit = new PatternBuilder("HitModePattern");
        hit.Done(hit.Block(null, false, BLOCK_TYPE.STRONG, BLOCK_OBJECT.HITMODE_MONSTER));

        var hide = new PatternBuilder("HidePattern");
        hide.Done(hide.Row(null, "LR", BLOCK_TYPE.HIDE, none));
    }

    /// <summary>The town: a path up to the castle and the run's start, with an NPC on the other side of each step.</summary>
    static void BuildTownPattern()
    {
        var town = new PatternBuilder("StartPattern");
        var npcs = new[]
        {
            BLOCK_OBJECT.WARP, BLOCK_OBJECT.TIP, BLOCK_OBJECT.QUEST, BLOCK_OBJECT.PRESENT, BLOCK_OBJECT.UPGRADE_SHOP,
            BLOCK_OBJECT.GAMBLE, BLOCK_OBJECT.RANK, BLOCK_OBJECT.ACHIVEMENT, BLOCK_OBJECT.EVENT, BLOCK_OBJECT.HEART_ANGEL,
            BLOCK_OBJECT.SWEET_KNIGHT, BLOCK_OBJECT.SCARECROW, BLOCK_OBJECT.BUFF_SHOP, BLOCK_OBJECT.MANAGER, BLOCK_OBJECT.SOLDIER,
        };
        var path = town.Block(null, false, BLOCK_TYPE.TOWN, BLOCK_OBJECT.NONE);
        for (int i = 0; i < npcs.Length; i++)
        {
            bool pathLeft = i % 2 == 1;
            // the path block comes first: ZGBlockManager.FindBlock takes the first child at a depth
            var from = path;
            path = town.Block(from, pathLeft, BLOCK_TYPE.TOWN, BLOCK_OBJECT.NONE);
            town.Block(from, !pathLeft, BLOCK_TYPE.TOWN, npcs[i]);
            if (npcs[i] == BLOCK_OBJECT.MANAGER) path.name = "Castle1";
        }
        path.name = "Out";
        path._isMake = true;

        // The castle rock that fades at the castle, two levels down as ZGBlockManager.Init expects.
        var rock = Child(town.Root, "Castle0-1(_0087)");
        Child(Child(rock, "rock"), "sprite").AddComponent<SpriteRenderer>();

        // One town decoration per town level, shown from that level on.
        town.Pattern._levelInfo = Enumerable.Range(1, 8).Select(level =>
        {
            var deco = Child(town.Root, "TownLevel" + level);
            deco.transform.localPosition = new Vector3(level % 2 == 0 ? 0.5f : -0.5f, 0.1f * level, level * 2f);
            deco.AddComponent<SpriteRenderer>();
            return new tagTownLevel { _object = new[] { deco } };
        }).ToArray();
        town.Done(path);
    }
}
