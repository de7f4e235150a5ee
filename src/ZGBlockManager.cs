/*
 * Builds and tracks the staircase of blocks the player climbs. Init removes old children, spawns
 * the town start pattern and finds its castle blocks, then MakePattern appends prefab patterns,
 * placing each one a diagonal step from the previous pattern's last block and linking them with
 * SetNextBlock. Static fields hold the single instance and the player's current, previous and next
 * block, and NextMove and BeforeMove update these as the player steps. Other static helpers walk
 * the left and right links from a block to clear, convert or search nearby blocks, and they show,
 * hide or delete patterns through _instance. Awake must run before any static call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZGBlockManager : MonoBehaviour {

    /// <summary>
    /// _safePattern follows each boss pattern and each jump pattern; _jumpPattern is spawned by
    /// MakeJumpPattern.
    /// </summary>
    public ZGBlockPattern _safePattern;
    public ZGBlockPattern _jumpPattern;

    /// <summary>
    /// One entry is picked at random each time the boss threshold is reached.
    /// </summary>
    public ZGBlockPattern[] _bossPatterns;
    public ZGBlockPattern _startPattern;
    public ZGBlockPattern _hitModePattern;
    public ZGBlockPattern _hidePattern;

    /// <summary>
    /// _pattern is the most recently spawned pattern instance, and its _lastBlock is where the next
    /// pattern is attached.
    /// </summary>
    private ZGBlockPattern _bossPattern;
    private ZGBlockPattern _pattern;

    /// <summary>
    /// GetPattern indexes this by stage minus one, and each entry holds the random choices for that
    /// stage.
    /// </summary>
    public List<ZGBlockPatternContainer> _blockPatterns = new List<ZGBlockPatternContainer>();

    /// <summary>
    /// NextMove and BeforeMove update these; Init sets _saveBlock and _currentBlock to the first
    /// block of the start pattern.
    /// </summary>
    public static ZGBlock _nextBlock = null;
    public static ZGBlock _currentBlock = null;
    public static ZGBlock _beforeBlock = null;
    public static ZGBlock _startblock_bgmBlock = null;
    public static ZGBlock _saveBlock = null;

    /// <summary>
    /// Inside MakePattern this is reset to the last block's z. Each step adds 1 to z, so that z
    /// also counts blocks from the start.
    /// </summary>
    public int _makeBlockCount;

    /// <summary>
    /// This 1-based build stage selects block sprites, and minus one it indexes the next boss in
    /// _bossDataList.
    /// </summary>
    private int _makeStage = 1;

    public static ZGBlockManager _instance = null;

    public TextAsset _textAsset;

    [HideInInspector]
    public Transform _townTRS = null;
    [HideInInspector]
    public ZGBlock _castlerockIn = null;
    [HideInInspector]
    public ZGBlock _castlerockOut = null;

    [HideInInspector]
    public SpriteRenderer _castleRock = null;

    public SpriteRenderer[] _blackSprite;
    public GameObject[] _blackObject;

    /// <summary>
    /// ShowPattern and HidePattern swap the sprite on this block; Init resets it to null.
    /// </summary>
    private static ZGBlock _hideBlock = null;

    [HideInInspector]
    public static List<ZGSoldier> _soliderList = new List<ZGSoldier>();

    /// <summary>
    /// ShowPattern reveals these patterns and HidePattern hides them again; each MakePattern call
    /// clears the list first.
    /// </summary>
    private List<ZGBlockPattern> _hideBlockPatterns = new List<ZGBlockPattern>();

    /// <summary>
    /// Awake fills this with boss rows in order of boss index 1, 2, 3 and so on.
    /// </summary>
    private List<ZGExcelData_Monster> _bossDataList = new List<ZGExcelData_Monster>();

    public static ZGExcelData_Monster _saveBossMonsterData = new ZGExcelData_Monster();

    /// <summary>
    /// Sets every non-null black sprite to spriteCol and shows or hides every non-null black
    /// object. It then fades the castle rock in when objActive is true and out when it is false.
    /// </summary>
    public static void Change(Color spriteCol, bool objActive)
    {
        for (int i = 0; i < _instance._blackSprite.Length; i++)
        {
            if (_instance._blackSprite[i] != null)
            {
                _instance._blackSprite[i].color = spriteCol;
            }
        }

        for (int i = 0; i < _instance._blackObject.Length; i++)
        {
            if (_instance._blackObject[i] != null)
            {
                _instance._blackObject[i].SetActive(objActive);
            }
        }

        _instance.StartCoroutine(_instance.CastleRockColorChange(objActive));
    }

    /// <summary>
    /// Fades in by 3 alpha per second and out by 2 per second, one step per frame. Nothing happens
    /// if no castle rock was found.
    /// </summary>
    private IEnumerator CastleRockColorChange(bool active)
    {
        if (_castleRock != null)
        {
            if (active)
            {
                while (_castleRock.color.a < 1)
                {
                    _castleRock.color = new Color(1, 1, 1, _castleRock.color.a + Time.deltaTime * 3f);
                    yield return new WaitForSeconds(Time.deltaTime);
                }
            }
            else
            {
                while (_castleRock.color.a > 0)
                {
                    _castleRock.color = new Color(1, 1, 1, _castleRock.color.a - Time.deltaTime * 2f);
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// Asks for boss 1, 2, 3 and so on until GetMonsterBoss returns null. For example, with bosses
    /// 1 to 3 the list holds three entries, and the loop ends after querying 4.
    /// </summary>
    private void Awake()
    {
        int i = 1;
        ZGExcelData_Monster monster = null;

        _bossDataList.Clear();

        do
        {
            monster = ZGDataContainer.GetMonsterBoss(i);
            if (monster != null)
            {
                _bossDataList.Add(monster);
            }
            i++;
        } while (monster != null);

        _instance = this;
    }

    public void Init()
    {
        ZGObjectEnableManager.Init();
        ZGBlockColorManager.Init();
        Change(Color.white, true);
        _soliderList.Clear();
        _makeStage = 1;

        // Destroy takes effect at the end of the frame, so childCount does not shrink during the
        // loop and every old child is removed.
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform trs = transform.GetChild(i);
            if (trs != null)
            {
                Destroy(trs.gameObject);
                trs = null;
            }
        }

        // The start pattern sits at the local origin and is linked to no earlier block.
        _pattern = MakeStartPattern(_startPattern);

        int save = EncryptedPlayerPrefs.GetInt("SAVE_LOACAL_TOWN_LEVEL", 0);
        // When the town level has risen above the saved level and is within the start pattern's
        // level table, the town view opens and calls ActionTownTrace when done.
        if (ZGPlayerData._townLevel > save && ZGPlayerData._townLevel < _pattern._levelInfo.Length)
        {
            ZGTraceTownCamera.Ready();
            ZGHideCharacterUI.OnOpenTown(ZGDataContainer.GetTownDB(ZGPlayerData._townLevel - 1)._imageName, ActionTownTrace);
        }

        _townTRS = _pattern.transform;
        // Matches children by exact name. The castle rock sprite sits two levels below its child,
        // and the exit block also becomes _startblock_bgmBlock.
        for (int i = 0; i < _townTRS.childCount; i++)
        {
            Transform findTRS = _townTRS.GetChild(i);

            if (findTRS.gameObject.name.Equals("Castle1"))
            {
                _castlerockIn = findTRS.GetComponent<ZGBlock>();
            }
            else if (findTRS.gameObject.name.Equals("Out"))
            {
                _startblock_bgmBlock = _castlerockOut = findTRS.GetComponent<ZGBlock>();
            }
            else if (findTRS.gameObject.name.Equals("Castle0-1(_0087)"))
            {
                _castleRock = findTRS.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>();
            }
        }

        _pattern.SetTownBlockObjectType();

        _makeBlockCount = _pattern.BlockCount;

        _saveBlock = _currentBlock = _pattern._blockList[0];

        StartCoroutine(SleepSolider());

        _hideBlock = null;
    }

    private void ActionTownTrace()
    {
        // Uses the level just below the current town level, so a town level of 0 gives -1 and
        // nothing happens.
        int level = ZGPlayerData._townLevel - 1;
        if (level < 0)
        {
            return;
        }

        GameObject newTown = _pattern.FindNewBlock(level);
        if (newTown != null)
        {
            ZGTraceTownCamera.NewTown(newTown);
        }
    }

    /// <summary>
    /// After two frames, makes one pass per soldier. The first pass always puts a random soldier to
    /// sleep, and each later pass does so with a one-in-two chance. Picks can repeat, so with 4
    /// soldiers there are 1 to 4 calls, possibly on the same soldier.
    /// </summary>
    IEnumerator SleepSolider()
    {
        yield return null;
        yield return null;

        for (int i = 0; i < _soliderList.Count; i++)
        {
            if (i == 0)
            {
                _soliderList[Random.Range(0, _soliderList.Count)].SleepSoldier();
            }
            else
            {
                if (Random.Range(0, 2) == 0)
                {
                    _soliderList[Random.Range(0, _soliderList.Count)].SleepSoldier();
                }
            }
        }
    }

    /// <summary>
    /// Appends random patterns until the next boss appears within 9 blocks. Then it adds a boss
    /// pattern, a safe pattern and four normal patterns, and stops. With no boss left, the
    /// threshold is 100 blocks past the last block at the call's start, kept for the whole call, and
    /// the boss pattern placed there stays empty (MakeBossMonster finds no boss). The count
    /// parameter is not read.
    /// </summary>
    public void MakePattern(int count)
    {
        // makeX holds the boss threshold, and 0 means it is not yet fixed in this call.
        int makeX = 0;
        bool hidePattern = false;
        int hideCount = 0;
        
        _hideBlockPatterns.Clear();

        do
        {
            ZGBlock lastBlock = _pattern._lastBlock;
            ZGExcelData_Monster monster;

            _makeBlockCount = (int)lastBlock._thisTRS.position.z;

            // Stage n uses list entry n-1. Once the stage passes the end of the list, there is no
            // boss.
            if ((_makeStage - 1) < _bossDataList.Count)
            {
                monster = _bossDataList[_makeStage - 1];
            }
            else
            {
                monster = null;
            }

            // For example, with boss APPEAR 150 and the last block at z 142, 142 + 9 > 150, so the
            // boss section is built now. At z 141 the sum is 150, so another normal pattern is
            // added instead.
            makeX = (monster == null) ? ((makeX == 0) ? _makeBlockCount + 100 : makeX) : monster.APPEAR;

            if (_makeBlockCount + 9 > makeX)
            {
                _bossPattern = _bossPatterns[Random.Range(0, _bossPatterns.Length)];
                // The boss pattern uses the old stage's sprites. The stage then advances, so the
                // safe pattern and the four patterns after it get the new stage's sprites.
                _pattern = MakePattern(_bossPattern, _pattern._lastBlock, _makeStage);
                _makeStage++;

                // This running total only matters inside this branch, because the next call
                // recomputes it from the last block's z.
                _makeBlockCount = _makeBlockCount + _bossPattern.BlockCount;
                _pattern = MakePattern(_safePattern, _pattern._lastBlock, _makeStage);
                _makeBlockCount = _makeBlockCount + _safePattern.BlockCount;

                for (int i = 0; i < 4; i++)
                {
                    _pattern = MakePattern(_pattern._lastBlock, _makeStage);
                    _makeBlockCount = _makeBlockCount + _pattern.BlockCount;
                }
                break;
            }
            else
            {
                _pattern = MakePattern(_pattern._lastBlock, _makeStage);
                _makeBlockCount = _makeBlockCount + _pattern.BlockCount;

                if (hidePattern)
                {
                    _hideBlockPatterns.Add(_pattern);
                }

                _pattern.HIdeBlock(hidePattern);
            }
        } while (_pattern != null);
    }

    /// <summary>
    /// Takes a random pattern for the game's current stage (see GetPattern), and stage here only
    /// selects block sprites.
    /// </summary>
    public ZGBlockPattern MakePattern(ZGBlock lastBlock, int stage)
    {
        ZGBlockPattern pattern = GetPattern();
        return MakePattern(pattern, lastBlock, stage);
    }

    /// <summary>
    /// Clones the prefab under this manager and sets its block sprites for the stage. If lastBlock
    /// is given, the clone moves one diagonal step from it to a random side, and lastBlock is
    /// linked to the clone's first block on that side only. Without lastBlock the clone stays at
    /// the local origin.
    /// </summary>
    private ZGBlockPattern MakePattern(ZGBlockPattern pattern, ZGBlock lastBlock, int stage)
    {
        Transform newPatternTRS = Instantiate(pattern.transform);
        newPatternTRS.parent = transform;
        newPatternTRS.localScale = Vector3.one;
        newPatternTRS.localPosition = Vector3.zero;
        if (newPatternTRS != null)
        {
            ZGBlockPattern newPattern = newPatternTRS.GetComponent<ZGBlockPattern>();
            newPattern.SetBlockSprite(stage);
            if (lastBlock != null)
            {
                bool isLeft = Random.Range(0, 2) == 0;
                newPatternTRS.position = NextPos(lastBlock.transform.position, isLeft);
                if (newPattern != null)
                {
                    if (isLeft)
                    {
                        lastBlock.SetNextBlock(newPattern._blockList[0].transform, null);
                    }
                    else
                    {
                        lastBlock.SetNextBlock(null, newPattern._blockList[0].transform);
                    }
                }
            }
            else
            {
                newPatternTRS.localPosition = Vector3.zero;
            }

            return newPattern;
        }

        return null;
    }

    /// <summary>
    /// Clones the start prefab at the local origin with no sprite change and no link.
    /// </summary>
    private ZGBlockPattern MakeStartPattern(ZGBlockPattern pattern)
    {
        Transform newPatternTRS = Instantiate(pattern.transform);
        newPatternTRS.parent = transform;
        newPatternTRS.localScale = Vector3.one;
        newPatternTRS.localPosition = Vector3.zero;

        return newPatternTRS.GetComponent<ZGBlockPattern>();
    }

    /// <summary>
    /// Places the jump pattern at z zPos, raised 0.07 per step to match the stair slope, so zPos
    /// 200 gives y 14. Its last block is made strong, the player moves onto it, and a safe pattern
    /// is linked after it. The build stage is reset to the game stage.
    /// </summary>
    public static void MakeJumpPattern(int zPos)
    {
        _instance._makeStage = ZGGamePlay.Stage;
        Transform newPatternTRS = Instantiate(_instance._jumpPattern.transform);
        newPatternTRS.parent = _instance.transform;
        newPatternTRS.localScale = Vector3.one;
        newPatternTRS.localPosition = new Vector3(0, zPos * 0.07f, zPos);

        ZGBlockPattern pattern = newPatternTRS.GetComponent<ZGBlockPattern>();
        _currentBlock = pattern._lastBlock;
        _currentBlock._blockType = BLOCK_TYPE.STRONG;
        ZGPlayer.player.cachedTransform.position = _currentBlock._thisTRS.position;
        _instance._pattern = _instance.MakePattern(_instance._safePattern, _currentBlock, ZGGamePlay.Stage);
    }

    /// <summary>
    /// Picks a random pattern for the current stage. Stages past the last slot (after the last boss)
    /// keep using the last slot.
    /// </summary>
    private ZGBlockPattern GetPattern()
    {
        // Expects a stage of at least 1. For example, stage 7 with 5 entries uses index 4, the
        // last entry.
        int stage = Mathf.Min(ZGGamePlay.Stage, _blockPatterns.Count);
        int patternCount = _blockPatterns[stage - 1]._blockPattern.Length;
        return _blockPatterns[stage - 1]._blockPattern[Random.Range(0, patternCount)];
    }

    /// <summary>
    /// One stair step is 0.14 sideways, 0.07 up and 1 forward in z.
    /// </summary>
    public static Vector3 NextPos(Vector3 Pos, bool isLeft)
    {
        Vector3 nextPos = Pos;
        nextPos.x += (isLeft) ? -0.14f : 0.14f;
        nextPos.y += 0.07f;
        nextPos.z += 1f;

        return nextPos;
    }

    /// <summary>
    /// Moves _currentBlock along the chosen link and keeps the old block in _beforeBlock.
    /// _nextBlock becomes the new block's left link, or its right link when left is null. The
    /// returned position is one diagonal step from the player, not the block's position.
    /// </summary>
    public static Vector3 NextMove(ZGPlayer player, bool isLeft)
    {
        Vector3 nextPos = Vector3.zero;
        _beforeBlock = _currentBlock;
        if (isLeft)
        {
            _currentBlock = _currentBlock._leftScript;
        }
        else
        {
            _currentBlock = _currentBlock._rightScript;
        }

        if (_currentBlock != null)
        {
            if (_currentBlock._leftScript != null)
            {
                _nextBlock = _currentBlock._leftScript;
            }
            else
            {
                _nextBlock = _currentBlock._rightScript;
            }
        }

        nextPos = player.cachedTransform.position;
        nextPos.x += (isLeft) ? -0.14f : 0.14f;
        nextPos.y += 0.07f;
        nextPos.z += 1f;

        return nextPos;
    }

    /// <summary>
    /// Undoes one NextMove and clears _beforeBlock, so only one step back is possible until the
    /// next NextMove. Both parameters are unused.
    /// </summary>
    public static Vector3 BeforeMove(ZGPlayer player, bool isLeft)
    {
        Vector3 nextPos = Vector3.zero;
        _currentBlock = _beforeBlock;
        _beforeBlock = null;

        nextPos = _currentBlock.transform.position;

        return nextPos;
    }

    /// <summary>
    /// Walks the left and right links from block, converting monsters on each block reached. The
    /// depth is 10 for the two buff skills and 5 otherwise, counted from count: from 0 with another
    /// skill, depths 1 to 5 are converted. Branches are followed separately, so one block can be
    /// reached more than once.
    /// </summary>
    public static void ChangeMonsterToGold(ZGBlock block, int count)
    {
        if (ZGPlayer.player._playerData.SKILL == KNIGHT_SKILL.BUFF_ANGEL ||
            ZGPlayer.player._playerData.SKILL == KNIGHT_SKILL.BUFF_COIN)
        {
            if (count + 1 > 10)
            {
                return;
            }
        }
        else
        {
            if (count + 1 > 5)
            {
                return;
            }
        }

        ZGBlock next = null;
        if (block._left != null)
        {
            next = block._left.GetComponent<ZGBlock>();
            ChangeMonsterToGold(next);
            ChangeMonsterToGold(next, count + 1);
        }
        if (block._right != null)
        {
            next = block._right.GetComponent<ZGBlock>();
            ChangeMonsterToGold(next);
            ChangeMonsterToGold(next, count + 1);
        }
    }

    /// <summary>
    /// Acts only on a MONSTER block that still holds a monster. The monster gets Die and is
    /// destroyed, the block makes a coin, and a Change prefab is spawned at the block's origin.
    /// </summary>
    static void ChangeMonsterToGold(ZGBlock block)
    {
        Transform coin = null;
        if (block != null)
        {
            if (block._monsterTRS != null)
            {
                if (block._blockObjectType == BLOCK_OBJECT.MONSTER)
                {
                    block._monsterTRS.SendMessage("Die");
                    Destroy(block._monsterTRS.gameObject);
                    block._monsterTRS = null;

                    coin = ZGDataContainer.GetPrefab("Change");
                    block.SendMessage("MakeCoin");

                    if (coin != null)
                    {
                        Transform newCoin = Instantiate(coin);
                        if (newCoin != null)
                        {
                            newCoin.parent = block._thisTRS;
                            newCoin.localScale = Vector3.one;
                            newCoin.localPosition = Vector3.zero;
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Uses the same walk as ChangeMonsterToGold with a fixed depth of 10 from count, calling
    /// ChangeWeakBlock on each block reached.
    /// </summary>
    public static void ChangeNormalBlockToWeakBlock(ZGBlock block, int count)
    {
        if (count + 1 > 10)
        {
            return;
        }

        ZGBlock next = null;
        if (block._left != null)
        {
            next = block._left.GetComponent<ZGBlock>();
            ChangeNormalBlockToWeakBlock(next);
            ChangeNormalBlockToWeakBlock(next, count + 1);
        }
        if (block._right != null)
        {
            next = block._right.GetComponent<ZGBlock>();
            ChangeNormalBlockToWeakBlock(next);
            ChangeNormalBlockToWeakBlock(next, count + 1);
        }
    }

    public static void ChangeNormalBlockToWeakBlock(ZGBlock block)
    {
        if (block != null)
        {
            block.ChangeWeakBlock();
        }
    }

    /// <summary>
    /// Clears the block after changeBlock, taking the left link first, of its monster, trap, angel,
    /// chest and coin, then puts it back at its start position. A boss is not destroyed: it is
    /// reparented onto the following block, which is marked BOSS.
    /// </summary>
    public static void SetSafeBlock(ZGBlock changeBlock)
    {
        ZGBlock block = (changeBlock._left != null) ? changeBlock._leftScript : changeBlock._rightScript;

        if (block != null)
        {
            if (block._thisTRS.childCount > 0)
            {
                if (block._monsterTRS != null)
                {
                    ZGMonster monster = block._monsterTRS.GetComponent<ZGMonster>();
                    if (monster._monsterData.TYPE != OBJECT_TYPE.BOSS)
                    {
                        block._monsterTRS.SendMessage("Die");
                        Destroy(block._monsterTRS.gameObject);
                    }
                    else
                    {
                        ZGBlock nextBlock;
                        if (block._left != null)
                        {
                            nextBlock = block._leftScript;
                        }
                        else
                        {
                            nextBlock = block._rightScript;
                        }

                        if (nextBlock != null)
                        {
                            nextBlock._blockObjectType = BLOCK_OBJECT.BOSS;
                            nextBlock._monsterTRS = block._monsterTRS;
                            nextBlock._monsterTRS.parent = nextBlock._thisTRS;
                            nextBlock._monsterTRS.localPosition = Vector3.zero;
                        }
                    }
                    block._monsterTRS = null;
                }

                if (block._trapTRS != null)
                {
                    Destroy(block._trapTRS.gameObject);
                    block._trapTRS = null;
                }

                if (block._angelTRS != null)
                {
                    Destroy(block._angelTRS.gameObject);
                    block._angelTRS = null;
                }

                if (block._chestTRS != null)
                {
                    Destroy(block._chestTRS.gameObject);
                    block._chestTRS = null;
                }

                if (block._coinTRS != null)
                {
                    Destroy(block._coinTRS.gameObject);
                    block._coinTRS = null;
                }
            }
            
            // A block of BOSS type keeps its sprite and only becomes NORMAL; any other block
            // becomes a strong coin block with the d1 sprite.
            if(block._blockObjectType != BLOCK_OBJECT.BOSS)
            {
                block._blockObjectType = BLOCK_OBJECT.COIN;
                block._blockType = BLOCK_TYPE.STRONG;
                Sprite safeSprite = ZGDataContainer.GetSprite("d1");
                block._spriteRenderer.sprite = safeSprite;
            }
            else
            {
                block._blockType = BLOCK_TYPE.NORMAL;
            }

            // Stopping the block's coroutines before restoring _initPos keeps a running movement
            // from shifting it again.
            block.StopAllCoroutines();
            block._thisTRS.position = block._initPos;
        }
    }

    /// <summary>
    /// Scans patterns in child order for the first one starting past z, then returns the first
    /// block at or beyond z in the pattern before it. For example, with patterns at z 0 and 20, z
    /// 7.5 returns the first block of the z 0 pattern with z of 7.5 or more. Child order is
    /// creation order, so it follows z.
    /// </summary>
    public static ZGBlock FindBlock(float z)
    {
        if (_instance != null)
        {
            Transform parentTRS = _instance.transform;
            for (int i = 0; i < parentTRS.childCount; i++)
            {
                Transform patternTRS = parentTRS.GetChild(i);
                if (z < patternTRS.position.z)
                {
                    Transform prevPatternTRS = parentTRS.GetChild(i - 1);

                    for (int j = 0; j < prevPatternTRS.childCount; j++)
                    {
                        Transform block = prevPatternTRS.GetChild(j);
                        if (z <= block.position.z)
                        {
                            return block.GetComponent<ZGBlock>();
                        }
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Chains count hit-mode patterns to the right, starting after last. The first pattern's first
    /// block is tinted red and flagged as hit mode.
    /// </summary>
    public static void MakeHitModePattern(ZGBlock last, int count)
    {
        if (_instance != null)
        {
            ZGBlockPattern pattern = null;

            for (int i = 0; i < count; i++)
            {
                if (pattern == null)
                {
                    pattern = _instance.MakeHitMode(_instance._hitModePattern, last);
                    pattern._blockList[0]._spriteRenderer.color = Color.red;
                    pattern._blockList[0]._isHitMode = true;
                }
                else
                {
                    pattern = _instance.MakeHitMode(_instance._hitModePattern, pattern._lastBlock);
                }
            }
        }
    }

    /// <summary>
    /// Works like the private MakePattern but always attaches to the right and uses stage 1
    /// sprites. Sprites are set only when last is given.
    /// </summary>
    public ZGBlockPattern MakeHitMode(ZGBlockPattern prefab, ZGBlock last)
    {
        Transform newPatternTRS = Instantiate(prefab.transform);
        newPatternTRS.parent = transform;
        newPatternTRS.localScale = Vector3.one;
        newPatternTRS.localPosition = Vector3.zero;
        if (newPatternTRS != null)
        {
            ZGBlockPattern newPattern = newPatternTRS.GetComponent<ZGBlockPattern>();
            if (last != null)
            {
                bool isLeft = false;
                newPatternTRS.position = NextPos(last.transform.position, isLeft);
                newPattern.SetBlockSprite(1);
                if (newPattern != null)
                {
                    if (isLeft)
                    {
                        last.SetNextBlock(newPattern._blockList[0].transform, null);
                    }
                    else
                    {
                        last.SetNextBlock(null, newPattern._blockList[0].transform);
                    }
                }
            }
            else
            {
                newPatternTRS.localPosition = Vector3.zero;
            }

            return newPattern;
        }

        return null;
    }

    /// <summary>
    /// Reveals every collected pattern and gives hideBlock the Qblock2 sprite; hideBlock must not
    /// be null.
    /// </summary>
    public static void ShowPattern(ZGBlock hideBlock)
    {
        _hideBlock = hideBlock;

        if (_instance != null)
        {
            for (int i = 0; i < _instance._hideBlockPatterns.Count; i++)
            {
                _instance._hideBlockPatterns[i].HIdeBlock(false);
            }
        }
        _hideBlock._spriteRenderer.sprite = ZGDataContainer.GetSprite("Qblock2");
    }

    /// <summary>
    /// Hides the collected patterns again, skipping null entries, and restores the Qblock1 sprite
    /// on the remembered block.
    /// </summary>
    public static void HidePattern()
    {
        if (_instance != null)
        {
            for (int i = 0; i < _instance._hideBlockPatterns.Count; i++)
            {
                if (_instance._hideBlockPatterns[i] != null)
                {
                    _instance._hideBlockPatterns[i].HIdeBlock(true);
                }
            }
        }

        if (_hideBlock != null)
        {
            _hideBlock._spriteRenderer.sprite = ZGDataContainer.GetSprite("Qblock1");
        }
    }

    /// <summary>
    /// Follows the left link, or the right link when left is absent, and returns the first block
    /// holding a MONSTER or BOSS object. Called with 0, it checks the start block and the four
    /// blocks after it.
    /// </summary>
    public static ZGBlock FindMonsterBlock(ZGBlock block, int blockFindCount)
    {
        ZGBlock monsterBlock = null;
        if (block != null)
        {
            blockFindCount++;
            if (blockFindCount > 5)
            {
                return null;
            }

            if (block._monsterTRS != null)
            {
                if (block._blockObjectType == BLOCK_OBJECT.MONSTER ||
                    block._blockObjectType == BLOCK_OBJECT.BOSS)
                {
                    return block;
                }
            }

            monsterBlock = FindMonsterBlock((block._leftScript != null) ? block._leftScript : block._rightScript, blockFindCount);
        }
        return monsterBlock;
    }

    /// <summary>
    /// Destroy is deferred, so the loop sees every child and removes each one whose name contains
    /// HitModePattern.
    /// </summary>
    public static void DeleteHitModePattern()
    {
        if (_instance != null)
        {
            Transform trs = _instance.transform;

            for (int i = 0; i < trs.childCount; i++)
            {
                GameObject child = trs.GetChild(i).gameObject;

                if (child != null && child.name.Contains("HitModePattern"))
                {
                    Destroy(child);
                    child = null;
                }
            }
        }
    }
}
