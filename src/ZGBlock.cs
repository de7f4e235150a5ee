/*
 * Controls one step-block of a scrolling path: Awake links it to its left and right neighbour
 * blocks, and the parent pattern passes it a stage through SetBlockObjectType, which rolls
 * weighted odds to spawn a monster, trap, chest, coin, NPC or town object on it. Start stores an
 * encrypted copy of the block's depth and adds markers for the best distance, the boss start, the
 * start block and friends at the same depth. When the player lands, StandBlock runs once: it
 * checks the player's position against that stored depth, then triggers quests, music, hit mode,
 * pattern generation and achievements. Last, it starts the timed shake-and-fall sequence that can
 * kill a player still standing on the block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Neighbour links (_left/_right and their scripts) tie blocks into a path; the spawned object
/// transforms are kept so other code can reach what sits on this block.
/// </summary>
public class ZGBlock : MonoBehaviour
{
    [HideInInspector]
    public Transform _thisTRS;
    /// <summary>
    /// Neighbour to the left; set in the inspector or through SetNextBlock, and used to orient the
    /// start flag, pick an attacker's target and drive the moving-block direction.
    /// </summary>
    public Transform _left;
    public Transform _right;
    /// <summary>
    /// Visual child holding the SpriteRenderer; it is what shakes and, once given a Rigidbody2D,
    /// falls, carrying traps, angels, chests and coins parented to it.
    /// </summary>
    public Transform _child;

    [HideInInspector]
    public ZGBlock _leftScript;
    [HideInInspector]
    public ZGBlock _rightScript;

    /// <summary>
    /// Shared slot for every spawned character or NPC, including soldiers, scarecrows, shop NPCs
    /// and town objects, all parented to the block itself and not to _child.
    /// </summary>
    [HideInInspector]
    public Transform _monsterTRS;
    [HideInInspector]
    public Transform _trapTRS;
    [HideInInspector]
    public Transform _angelTRS;
    [HideInInspector]
    public Transform _chestTRS;
    [HideInInspector]
    public Transform _coinTRS;

    public BLOCK_TYPE _blockType;
    [HideInInspector]
    public BLOCK_OBJECT _blockObjectType;
    /// <summary>
    /// After SetMakeType this holds the weighted roll, not a percentage.
    /// </summary>
    [HideInInspector]
    public int _percent = 100;
    /// <summary>
    /// Weighted spawn table; each entry's _percent is its weight against the sum of all weights, so
    /// the weights need not add up to 100.
    /// </summary>
    [HideInInspector]
    public List<ZGBlockTypeData> _typeGroup = new List<ZGBlockTypeData>();
    private TweenPosition _tweenPos;
    /// <summary>
    /// World position captured in Start after the marker setup.
    /// </summary>
    [HideInInspector]
    public Vector3 _initPos = Vector3.zero;
    /// <summary>
    /// Guards StandBlock so its landing effects run only the first time the player stands here.
    /// </summary>
    private bool _isStand = false;
    /// <summary>
    /// Parent pattern, read in Awake; BlockSnakeUpdate destroys its whole game object when its last
    /// block has fallen off screen.
    /// </summary>
    private ZGBlockPattern _pattern;
    public int _typeCount = 0;
    public bool _isBossStart;

    [HideInInspector]
    public SpriteRenderer _spriteRenderer;
    [HideInInspector]
    public int _blockStage;
    public DIRECTION_TYPE _chestDirection;

    /// <summary>
    /// When true, landing on this block switches the game into hit mode and starts the hit-mode
    /// timer.
    /// </summary>
    public bool _isHitMode = false;
    /// <summary>
    /// When true, landing on this block asks the block manager to build more pattern ahead.
    /// </summary>
    public bool _isMake;

    public bool _isGoImage;

    /// <summary>
    /// Depth of the block as encrypted by ObscuredFloat in Start; StandBlock decrypts it to compare
    /// with the player's depth.
    /// </summary>
    [HideInInspector]
    public int _encryptZ;
    
    /// <summary>
    /// Awake caches components before any Start runs; the parent must carry a ZGBlockPattern and
    /// _child a SpriteRenderer, because both are read here without a null check.
    /// </summary>
    private void Awake()
    {
        _thisTRS = transform;

        if (_left != null)
        {
            _leftScript = _left.GetComponent<ZGBlock>();
        }

        if (_right != null)
        {
            _rightScript = _right.GetComponent<ZGBlock>();
        }

        // Assumes the block is always a direct child of its pattern object.
        _pattern = _thisTRS.parent.GetComponent<ZGBlockPattern>();
        _spriteRenderer = _child.GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// Runs as a coroutine so marker placement can wait a frame after spawning; attacker blocks
    /// skip all of it, including the encrypted depth.
    /// </summary>
    private IEnumerator Start()
    {
        if (_blockType == BLOCK_TYPE.ATTACKER)
        {
            yield break;
        }

        // Stored before the first yield so StandBlock can compare against it even if the player
        // lands early.
        _encryptZ = ObscuredFloat.Encrypt(_thisTRS.position.z);

        //같은 위치에 거리 표시용 깃발
        yield return null;

        // Depth is truncated to int before comparing with the best score, e.g. z 120.0 matches a
        // best of 120.
        if ((int)_thisTRS.position.z == ZGPlayerData._best)
        {
            Transform Pennant  = ZGDataContainer.GetPrefab("Pennant");
            // Pennants sit at local z 0.1 and the boss and start flags at 0.2, so when both appear
            // on one block they end up at different depths.
            MakePannant(Pennant, 0.1f);
        }

        //보스 알림용 깃발
        if (_isBossStart)
        {
            Transform Pennantboss = ZGDataContainer.GetPrefab("Pennant_BOSS");
            MakePannant(Pennantboss, 0.2f);
        }

        //거리 알림용 깃발
        if (_isGoImage)
        {
            Transform goImageObj = ZGDataContainer.GetPrefab("go image");
            if (goImageObj != null)
            {
                // The go image is placed by hand instead of through MakePannant because it needs
                // its own x/y offset.
                Transform goImabeTRS = Instantiate(goImageObj);
                if (goImabeTRS != null)
                {
                    goImabeTRS.parent = _spriteRenderer.transform;
                    goImabeTRS.localPosition = new Vector3(0.07f, 0.06f, -0.1f);
                    goImabeTRS.localScale = Vector3.one;
                }
            }
        }

        //스타트 위치 표시용 깃발
        if (this == ZGBlockManager._startblock_bgmBlock)
        {
            Transform Pennantstart = ZGDataContainer.GetPrefab("Pennant_START");
            // Start flag faces the way the path continues: with a right neighbour it keeps zero
            // rotation, with only a left one it is turned 180 degrees about y; with neither, no
            // flag is made.
            if (_right != null)
            {
                Transform trs = MakePannant(Pennantstart, 0.2f);
                trs.localEulerAngles = Vector3.zero;
            }
            else if (_left != null)
            {
                Transform trs = MakePannant(Pennantstart, 0.2f);
                trs.localEulerAngles = Vector3.up * 180.0f;
            }
        }

        // Recorded after the markers are in place, one frame after the block was enabled.
        _initPos = _thisTRS.position;

        // A second frame of waiting before the friend scan.
        yield return null;

        bool isFBSpriteMake = false;
        // 같은 거리의 친구 표시
        if (isFBSpriteMake == false)
        {
            // Friend albums are skipped entirely in hit mode.
            if (ZGGamePlay.GameMode != GAME_MODE.HITMODE)
            {
                for (int i = 0; i < ZGLogin._fBData.Count; i++)
                {
                    // Only friends whose score is above 31 are shown, so very short runs never get
                    // an album.
                    if (ZGLogin._fBData[i].SCORE > 31)
                    {
                        //딱 마주칠 친구 
                        if (ZGLogin._fBData[i].SCORE == (int)_thisTRS.position.z && !ZGLogin._fBData[i].IsMakeBlockImg)
                        {
                            Transform prefab = ZGDataContainer.GetPrefab("FriendAlbum"); //표시용 UI 가져와
                            if (prefab != null)
                            {
                                Transform TRS = Instantiate(prefab);
                                if (TRS != null)
                                {
                                    TRS.parent = _spriteRenderer.transform;
                                    // Placed 0.2 above the block sprite and pushed 0.5 back in
                                    // local z.
                                    TRS.localPosition = new Vector3(0.0f, 0.2f, 0.5f);
                                    TRS.localScale = Vector3.one;
                                    ZGWWWFriendSprite script = TRS.GetComponent<ZGWWWFriendSprite>();
                                    // The album component gets the friend's URL.
                                    script.URL = ZGLogin._fBData[i].URL;
                                    ZGLogin._fBData[i].IsMakeBlockImg = true;
                                    isFBSpriteMake = true;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    // 실제로 깃발 꼽기
    private Transform MakePannant(Transform pannantPrefab, float z)
    {
        if (pannantPrefab != null)
        {
            Transform trs = Instantiate(pannantPrefab);
            if (trs != null)
            {
                trs.parent = _spriteRenderer.transform;
                Vector3 point = Vector3.zero;
                point.z = z;
                trs.localPosition = point;
                trs.localScale = Vector3.one;
            }
            return trs;
        }
        return null;
    }

    /// <summary>
    /// Weighted pick: sums all weights, rolls an int from 0 up to (not including) the total, then
    /// walks the table until the running sum passes the roll. Example: weights 50, 30, 20 give
    /// total 100; a roll of 65 fails against 50, passes against 80, so the second entry wins. With
    /// an empty table no entry matches and _blockObjectType keeps its previous value.
    /// </summary>
    public void SetMakeType()
    {
        int total = 0;
        for (int i = 0; i < _typeGroup.Count; i++)
        {
            total += _typeGroup[i]._percent;
        }
        _percent = UnityEngine.Random.Range(0, total);
        int plus = 0;
        for (int i = 0; i < _typeGroup.Count; i++)
         {
             plus += _typeGroup[i]._percent;
             if (_percent < plus)
             {
                 _blockObjectType = _typeGroup[i]._blockType;
                 break;
             }
         }
    }

    /// <summary>
    /// Called by the pattern builder with the stage; chooses what sits on this block, spawns it,
    /// and for moving blocks starts the back-and-forth motion.
    /// </summary>
    public void SetBlockObjectType(int stage)
    {
        _blockStage = stage;

		// Attacker blocks bypass the weighted table and always spawn an attacker.
		if(_blockType != BLOCK_TYPE.ATTACKER)
		{
			SetMakeType();
		}
		else
		{
			_blockObjectType = BLOCK_OBJECT.ATTACKER;
        }
        
        // Each case spawns one object type; NONE leaves the block empty, and SOLDIER and
        // SOLDIER_STOP share one spawner that tells them apart by _blockObjectType.
        switch (_blockObjectType)
        {
            case BLOCK_OBJECT.NONE: break;
            case BLOCK_OBJECT.MONSTER:
                MakeNormalMonster(_blockStage);
                break;
            case BLOCK_OBJECT.ATTACKER:
                MakeAttacker(_blockStage);
                break;
            case BLOCK_OBJECT.BOSS:
                MakeBossMonster(_blockStage);
                break;
            case BLOCK_OBJECT.TRAP:
                MakeTrap();
                break;
            case BLOCK_OBJECT.ANGEL:
                MakeAngel();
                break;
            case BLOCK_OBJECT.CHEST:
                MakeChest();
                break;
            case BLOCK_OBJECT.COIN:
                MakeCoin();
                break;
            case BLOCK_OBJECT.SOLDIER:
            case BLOCK_OBJECT.SOLDIER_STOP:
                MakeSoldier();
                break;
            case BLOCK_OBJECT.SCARECROW:
                MakeScarecrow();
                break;
            case BLOCK_OBJECT.HITMODE_MONSTER:
                MakeHitMonster();
                break;
            case BLOCK_OBJECT.BUFF_SHOP:
                MakeBuffShopNPC();
                break;
            case BLOCK_OBJECT.SWEET_KNIGHT:
                MakeSweetKnight();
                break;
            case BLOCK_OBJECT.WARP: MakeWARP(); break;
            case BLOCK_OBJECT.RANK: MakeRANK(); break;
            case BLOCK_OBJECT.TIP: MakeTIP(); break;
            case BLOCK_OBJECT.UPGRADE_SHOP: MakeUPGRADE_SHOP(); break;
            case BLOCK_OBJECT.ACHIVEMENT: MakeACHIVEMENT(); break;
            case BLOCK_OBJECT.PRESENT: MakePRESENT(); break;
            case BLOCK_OBJECT.GAMBLE: MakeGAMBLE(); break;
            case BLOCK_OBJECT.QUEST: MakeQUEST(); break;
            case BLOCK_OBJECT.EVENT: MakeEVENT(); break;
            case BLOCK_OBJECT.MANAGER: MakeManager(); break;
            case BLOCK_OBJECT.HEART_ANGEL: MakeHeartAngel(); break;
        }
        
        // The motion starts only after the spawn, so objects parented to the block move with it.
        if (_blockType == BLOCK_TYPE.MOVING)
        {
            StartCoroutine(BlockMoveUpdate());
        }
    }

    /// <summary>
    /// Entry point when the player lands on this block; everything inside runs only once per block
    /// because _isStand is set after the position check.
    /// </summary>
    public void StandBlock(Transform playerTRS)
    {
        if (_isStand == false)
        {
            int z = (int)ZGPlayer.player.cachedTransform.position.z; //플레이어 현재 위치
            int blockZ = (int)ObscuredFloat.Decrypt(_encryptZ); //현재 블럭 위치

            // Allows a gap of 5 units either way between player and block depth, e.g. a block at
            // 100 accepts players from 95 to 105; outside that, an error popup opens with
            // HackSensor as its callback and time is paused.
            if (z < blockZ - 5 || z > blockZ + 5)
            {
                ZGUIManager.OpenErrorPopup("ID_HACK_SENSOR", HackSensor);
                Time.timeScale = 0.0f;
                // Returning before _isStand is set means this block is never marked as stood on
                // after a failed check.
                return;
            }

			// Remembers this block as the last one stood on.
			ZGBlockManager._saveBlock = this;
			
            _isStand = true;

            ZGExcelLoader_DailyQuest.QuestPlay(DALILYQUEST_TYPE.ARRIVE, z);
            // 같은 거리에 UI 텍스트
            ZGUIManager.OnFBSwingSlot(z);

            //스타트 블록 시작했을때
            if (ZGBlockManager._startblock_bgmBlock == this)
            {
                ZGSoundMgr.ChangeBGMSound(1);
                ZGBlockManager.DeleteHitModePattern();
                ZGGamePlay.OnChangeButtonState(false);
            }
            else if (_isBossStart)
            {
                ZGBackGroundMap.BossIn();
            }
            else if(ZGPlayer.player._isAuto)
            {
                ZGGamePlay.OnChangeButtonState(false);
            }

            // Hit mode sets the global mode and the player flag together and disables the buttons.
            if (_isHitMode)
            {
                ZGHitModTimerUI.Play();
                ZGGamePlay.GameMode = GAME_MODE.HITMODE;
                ZGGamePlay.Player._isHitModePlay = true;
                ZGGamePlay.OnChangeButtonState(false);
            }

            if (_isMake)
            {
                // A generation-0 collection runs just before the next patterns are built.
                System.GC.Collect(0);
                ZGGamePlay.BlockManager.MakePattern(1000);
            }

            // Moving blocks keep the player glued to them; hidden blocks reveal their pattern; all
            // other types hide any revealed pattern.
            if (_blockType == BLOCK_TYPE.MOVING)
            {
                StartCoroutine(PlayerBlockPosUpdate());
            }
            else if (_blockType == BLOCK_TYPE.HIDE)
            {
                ZGBlockManager.ShowPattern(this);
            }
            else
            {
                ZGBlockManager.HidePattern();
            }

            // With the GETCOIN_50 skill, every positive depth that is a multiple of 50 (50, 100,
            // 150...) spawns a coin and awards it through ActionCoin(5); depth 0 is excluded.
            if (ZGPlayer.player._playerData.SKILL == KNIGHT_SKILL.GETCOIN_50)
            {
                if (ZGPlayer.player.cachedTransform.position.z % 50 == 0)
                {
                    if (ZGPlayer.player.cachedTransform.position.z > 0)
                    {
                        Transform prefab = ZGDataContainer.GetPrefab("Coin");
                        if (prefab != null)
                        {
                            Transform trs = Instantiate(prefab);
                            ZGPlayer.player._currentCoin = trs.GetComponent<ZGCoin>();
                            ZGPlayer.player.ActionCoin(5);
                        }
                    }
                }
            }

            // Compares the manager's current block, not this one, with the castle entry and exit
            // blocks: on entry the blocks turn transparent white and the object enable manager is
            // switched on, and on exit both are reversed.
            if (ZGBlockManager._instance._castlerockIn == ZGBlockManager._currentBlock)
            {
                ZGBlockManager.Change(new Color(1.0f, 1.0f, 1.0f, 0.0f), false);
                ZGBlockColorManager.Change(false);
                ZGObjectEnableManager.Change(true);
            }
            else if (ZGBlockManager._instance._castlerockOut == ZGBlockManager._currentBlock)
            {
                ZGBlockManager.Change(Color.white, true);
                ZGBlockColorManager.Change(true);
                ZGObjectEnableManager.Change(false);
            }

            // The fall countdown starts on every landing; BlockDropUpdate decides from the block
            // type whether anything actually happens.
            StartCoroutine(BlockDropUpdate(_blockType));

            ZGPlayerInfoUi.Refresh();
			
            // Touch targets are refreshed to this block's neighbours only when the UI and its
            // touch group exist.
            if (ZGUIManager._instance != null && ZGUIManager._instance._touchGroup != null)
            {
                ZGUIManager.SetTouchObject(_leftScript, ZGUIManager._instance._touchLeft);
                ZGUIManager.SetTouchObject(_rightScript, ZGUIManager._instance._touchRight);
            }

            if (FuncManager.OnAchivement != null)
            {
                // Achievements fire only on exact depths 100, 500, 1000 and 2500, taken from the
                // passed transform.
                switch ((int)playerTRS.position.z)
                {
                    case 100:
                        FuncManager.OnAchivement(enumGoogleAchivement.ach_100B, 100);
                        break;
                    case 500:
                        FuncManager.OnAchivement(enumGoogleAchivement.ach_500B, 100);
                        break;
                    case 1000:
                        FuncManager.OnAchivement(enumGoogleAchivement.ach_1000B, 100);
                        break;
                    case 2500:
                        FuncManager.OnAchivement(enumGoogleAchivement.ach_2500B, 100);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Runs each frame while this is the current block, pinning the player to the moving block and
    /// timing how long they stay.
    /// </summary>
    private IEnumerator PlayerBlockPosUpdate()
    {
        float time = 0.0f;
        bool isOK = false;
        while (ZGBlockManager._currentBlock == this)
        {
            ZGPlayer.player.cachedTransform.position = _thisTRS.position;
            time += Time.deltaTime;
            // After more than 30 seconds, once per visit, the hidden character K028 is granted if
            // the stored flag is still 0 and its season is not later than the current one; the
            // flag is then set to 1 so it is granted only once.
            if (time > 30.0f && isOK == false)
            {
                int check = EncryptedPlayerPrefs.GetInt("MOVING_TIME ", 0);
                if (check <= 0)
                {
                    ZGExcelData_Knight knight = ZGDataContainer.GetKnightData("K028");
                    if (knight != null)
                    {
                        if (knight.SEASON <= ZGWWW.Season)
                        {
                            ZGPlayerData.TakeHideCharacter("K028");
                            EncryptedPlayerPrefs.SetInt("MOVING_TIME ", 1);
                        }
                    }
                }
                isOK = true;
            }
            else if (time >= 10.0f)
            {
                ZGExcelLoader_DailyQuest.QuestPlay(DALILYQUEST_TYPE.WAIT);
            }
            yield return null;
        }
    }
    //이 블럭만 따로 움직이는거
    private IEnumerator BlockMoveUpdate()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.0f, 2.0f));
        Vector3 initPos = _thisTRS.position;
        Vector3 movePos = _thisTRS.position;
        float randomSpd = UnityEngine.Random.Range(1.0f, 3.0f);
        // An end block with only a right neighbour slides diagonally one step either way; with
        // only a left neighbour the y and z signs flip. With both or neither, movePos equals the
        // start and the block stays put.
        if (_left == null && _right != null)
        {
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                movePos.x -= 0.14f;
                movePos.y += 0.07f;
                movePos.z += 1.0f;
            }
            else
            {
                movePos.x += 0.14f;
                movePos.y -= 0.07f;
                movePos.z -= 1.0f;
            }
        }
        else if (_left != null && _right == null)
        {
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                movePos.x -= 0.14f;
                movePos.y -= 0.07f;
                movePos.z -= 1.0f;
            }
            else
            {
                movePos.x += 0.14f;
                movePos.y += 0.07f;
                movePos.z += 1.0f;
            }
        }
        int move = 0;
        bool check = false;
        while (true)
        {
            // Three states: 0 eases toward movePos, 1 waits a second, 2 eases back to the start;
            // check records which leg just finished so state 1 alternates the target.
            switch (move)
            {
                case 0:
                    _thisTRS.position = Vector3.Lerp(_thisTRS.position, movePos, Time.deltaTime * randomSpd);
                    // Lerp with a deltaTime factor only approaches the target, so arrival is
                    // declared within 0.05 units.
                    if (Vector3.Distance(_thisTRS.position, movePos) < 0.05)
                    {
                        move = 1;
                    }
                    check = true;
                    break;
                case 1:
                    yield return new WaitForSeconds(1.0f);
                    move = check ? 2 : 0;
                    break;
                case 2:
                    _thisTRS.position = Vector3.Lerp(_thisTRS.position, initPos, Time.deltaTime * randomSpd);
                    if (Vector3.Distance(_thisTRS.position, initPos) < 0.05)
                    {
                        move = 1;
                    }
                    check = false;
                    break;

            }
            // Steps about once per frame using the last frame's duration as the wait.
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }

    /// <summary>
    /// Chooses how the block starts to fall after the player lands; the switch reads the _blockType
    /// field.
    /// </summary>
    private IEnumerator BlockDropUpdate(BLOCK_TYPE blockType)
    {
        float waitTime = 2.0f;
        // Stage is 1-based: stage 3 reads pattern index 2. The pattern's wait overrides the
        // 2-second default only when the stage is within the list and the entry exists.
        if (ZGGamePlay.Stage <= ZGBlockManager._instance._blockPatterns.Count && ZGBlockManager._instance._blockPatterns[ZGGamePlay.Stage - 1] != null)
        {
            waitTime = ZGBlockManager._instance._blockPatterns[ZGGamePlay.Stage - 1]._dropWaitTimeSpd;
        }

        switch (_blockType)
        {
            // These types never fall.
            case BLOCK_TYPE.MOVING:
            case BLOCK_TYPE.STRONG:
            case BLOCK_TYPE.ROLL:
            case BLOCK_TYPE.TOWN:
            case BLOCK_TYPE.HIDE:
            break;
            case BLOCK_TYPE.WEAK:
                // Weak blocks start shaking at once with no wait.
                SetSanake(_child);
                break;
            default:
                // Every other type waits the pattern's drop time before shaking.
                yield return new WaitForSeconds(waitTime);
                SetSanake(_child);
                break;
        }
    }

    /// <summary>
    /// Starts a fast ping-pong shake of ±0.006 on x with a 0.2-second period, then the timed fall;
    /// a null target does nothing.
    /// </summary>
    public void SetSanake(Transform target)
    {
        if (target == null)
        {
            return;
        }

        _tweenPos = TweenPosition.Begin(target.gameObject, 0.2f, Vector3.right);
        
        _tweenPos.style = UITweener.Style.PingPong;
        _tweenPos.from = Vector3.right * 0.006f;
        _tweenPos.to = Vector3.left * 0.006f;
        // Time-scaled, so the shake freezes while Time.timeScale is 0.
        _tweenPos.ignoreTimeScale = false;
        StartCoroutine(BlockSnakeUpdate(target));
    }


    /// <summary>
    /// Shakes for two seconds, then lets physics drop the child; weak blocks show crack stages 3
    /// and 4 one second apart during the shake.
    /// </summary>
    private IEnumerator BlockSnakeUpdate(Transform target)
    {
        if (_blockType == BLOCK_TYPE.WEAK)
        {
            WeakBlockChange(_blockStage, 3);
        }
        yield return new WaitForSeconds(1.0f);

        if (_blockType == BLOCK_TYPE.WEAK)
        {
            WeakBlockChange(_blockStage, 4);
        }
        yield return new WaitForSeconds(1.0f);
        _tweenPos.enabled = false;
        // A Rigidbody2D added to the sprite child makes it fall under gravity, taking the objects
        // parented to it along.
        _child.gameObject.AddComponent<Rigidbody2D>();

        // Watches the fall until the child drops below local y -100; if it passes -0.2 while this
        // is still the current block and the player is alive, the player gets the drop-death state
        // and the watch ends.
        while (_child.localPosition.y > -100.0f)
        {
            if (_child.localPosition.y < -0.2f)
            {
                if (ZGBlockManager._currentBlock == this)
                {
                    if (ZGPlayer.player._charaterType == CHARACTER_STATE_TYPE.LIFE)
                    {
                        ZGPlayer.player.SetState((int)CHARACTER_STATE_TYPE.DROP_DIE);
                        break;
                    }
                }
            }
            yield return null;
        }
        //맨댖에 빠지는 체크
        if (_pattern._lastBlock == this)
        {
            Vector3 pos = Camera.main.WorldToViewportPoint(_thisTRS.position);
            if (pos.y < 0.0f)
            {

                Destroy(_pattern.gameObject);
            }
        }
    }


    /// <summary>
    /// Links neighbours after creation; an existing link only logs a warning and is then
    /// overwritten, while the script references are refreshed only for non-null arguments.
    /// </summary>
    public void SetNextBlock(Transform left, Transform right)
    {
        if (_left != null)
        {
            Debug.LogWarning("It is already in use. Left Pos");
        }
        _left = left;

        if (_right != null)
        {
            Debug.LogWarning("It is already in use. Right Pos");
        }
        _right = right;
        
        if (left != null)
        {
            _leftScript = left.GetComponent<ZGBlock>();
        }
        if (right != null)
        {
            _rightScript = right.GetComponent<ZGBlock>();
        }
    }

    
    //Block Object Make----
    void MakeTrap()
    {
        // A null trap table logs an error and spawns nothing.
        ZGExcelData_Trap[] traps = ZGDataContainer.GetTrapGroups();
        if (traps == null)
        {
            ZGLog.LogError("MakeTrap() > traps is null");
            return;
        }
        // One trap record is picked uniformly; FIRE and PIKE map to their own prefabs.
        ZGExcelData_Trap trap = traps[UnityEngine.Random.Range(0, traps.Length)];
        Transform prefab = null;
        switch (trap.TYPE)
        {
            case TRAP_TYPE.FIRE:
                prefab = ZGDataContainer.GetPrefab("Fire_Trap");
                break;
            case TRAP_TYPE.PIKE:
                prefab = ZGDataContainer.GetPrefab("Pike_Trap");
                break;
        }
        // Parented to _child, so the trap falls with the block sprite; it receives its data
        // through SendMessage.
        _trapTRS = Instantiate(prefab);
        _trapTRS.parent = _child;
        _trapTRS.localScale = Vector3.one;
        _trapTRS.localPosition = Vector3.zero;
        _trapTRS.SendMessage("SetZGStatus", trap);
    }

    /// <summary>
    /// Spawns the angel/devil object on the falling child and calls its Init.
    /// </summary>
    void MakeAngel()
    {
        Transform prefab = ZGDataContainer.GetPrefab("Angel_Devil");
        if (prefab != null)
        {
            _angelTRS = Instantiate(prefab);
            _angelTRS.parent = _child;
            _angelTRS.localScale = Vector3.one;
            _angelTRS.localPosition = Vector3.zero;
            _angelTRS.SendMessage("Init");
        }
        else
        {
            ZGLog.LogError("Make Angel Prefab is null");
        }
    }

    void MakeChest()
    {
        Transform prefab = ZGDataContainer.GetPrefab("Chest");
        if (prefab != null)
        {
            _chestTRS = Instantiate(prefab);
            _chestTRS.parent = _child;
            _chestTRS.localScale = Vector3.one;
            _chestTRS.localPosition = Vector3.zero;
            // Chest faces right when _chestDirection is RIGHT, otherwise left.
            _chestTRS.localRotation = _chestDirection == DIRECTION_TYPE.RIGHT ? ZGCharacter.RIght : ZGCharacter.Left;
            // Roll of 0 to 99, so the Init flag is true on 25 of 100 outcomes.
            int percent = UnityEngine.Random.Range(0, 100);
            _chestTRS.SendMessage("Init", percent < 25);
        }
        else
        {
            ZGLog.LogError("MakeChest Prefab is null");
        }
    }

    /// <summary>
    /// Coin is parented to _child and falls with the block.
    /// </summary>
    void MakeCoin()
    {
        Transform prefab = ZGDataContainer.GetPrefab("Coin");
        _coinTRS = Instantiate(prefab);
        _coinTRS.parent = _child;
        _coinTRS.localScale = Vector3.one;
        _coinTRS.localPosition = Vector3.zero;
    }


    /// <summary>
    /// Picks a random monster record for the stage; with a null or empty group, or no prefab,
    /// _monsterTRS stays null.
    /// </summary>
    void MakeNormalMonster(int stage)
    {
        _monsterTRS = null;
        ZGExcelData_Monster[] monsters = ZGDataContainer.GetMonsterGroup(stage);
        ZGExcelData_Monster monsterData = null;
        if (monsters != null)
        {
            if (monsters.Length > 0)
            {
                monsterData = monsters[UnityEngine.Random.Range(0, monsters.Length)];

                Transform prefab = ZGDataContainer.GetPrefab("Monster");
                if (prefab != null)
                {
                    _monsterTRS = Instantiate(prefab);
                    _monsterTRS.parent = _thisTRS;
                    _monsterTRS.localScale = Vector3.one;
                    _monsterTRS.localPosition = Vector3.zero;
                    _monsterTRS.SendMessage("SetZGStatus", monsterData);
                }
            }
        }
    }

    /// <summary>
    /// Uses the stage's single boss record on the shared Monster prefab; _monsterTRS stays null
    /// when there is none.
    /// </summary>
    void MakeBossMonster(int stage)
    {
        _monsterTRS = null;
        ZGExcelData_Monster monster = ZGDataContainer.GetMonsterBoss(stage);
        if (monster != null)
        {

            Transform prefab = ZGDataContainer.GetPrefab("Monster");
            if (prefab != null)
            {
                _monsterTRS = Instantiate(prefab);
                _monsterTRS.parent = _thisTRS;
                _monsterTRS.localScale = Vector3.one;
                _monsterTRS.localPosition = Vector3.zero;
                _monsterTRS.SendMessage("SetZGStatus", monster);
            }
        }
    }

    /// <summary>
    /// Like the normal monster, but from the attacker group; its target is the left neighbour when
    /// one exists, otherwise the right.
    /// </summary>
    void MakeAttacker(int stage)
    {
        _monsterTRS = null;
        ZGExcelData_Monster[] monsters = ZGDataContainer.GetAttakerGroup(stage);
        ZGExcelData_Monster monsterData = null;
        if (monsters != null)
        {
            if (monsters.Length > 0)
            {
                monsterData = monsters[UnityEngine.Random.Range(0, monsters.Length)];

                Transform prefab = ZGDataContainer.GetPrefab("Monster");
                if (prefab != null)
                {
                    _monsterTRS = Instantiate(prefab);
                    _monsterTRS.parent = _thisTRS;
                    _monsterTRS.localScale = Vector3.one;
                    _monsterTRS.localPosition = Vector3.zero;
                    _monsterTRS.SendMessage("SetZGStatus", monsterData);
                    _monsterTRS.SendMessage("SetAttactkerTarget", _left != null ? _leftScript : _rightScript);
                }
            }
        }
    }


    /// <summary>
    /// SOLDIER_STOP passes animation value 0 and plain SOLDIER passes 2.
    /// </summary>
    void MakeSoldier()
    {
        Transform prefab = ZGDataContainer.GetPrefab("Soldier");
        if (prefab != null)
        {
            _monsterTRS = Instantiate(prefab);
            _monsterTRS.parent = _thisTRS;
            _monsterTRS.localScale = Vector3.one;
            _monsterTRS.localPosition = Vector3.zero;
            _monsterTRS.SendMessage("SetSoldierAni", _blockObjectType == BLOCK_OBJECT.SOLDIER_STOP ? 0 : 2);
        }
    }

    void MakeScarecrow()
    {
        Transform prefab = ZGDataContainer.GetPrefab("Scarecrow");
        if (prefab != null)
        {
            _monsterTRS = Instantiate(prefab);
            _monsterTRS.parent = _thisTRS;
            _monsterTRS.localScale = Vector3.one;
            _monsterTRS.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// The hit-mode monster's data is looked up by this block's truncated depth, not by stage.
    /// </summary>
    void MakeHitMonster()
    {
        _monsterTRS = null;
        ZGExcelData_Monster monster = ZGDataContainer.GetHitMonsterData((int)_thisTRS.position.z);
        if (monster != null)
        {
            Transform prefab = ZGDataContainer.GetPrefab("Monster");
            if (prefab != null)
            {
                _monsterTRS = Instantiate(prefab);
                _monsterTRS.parent = _thisTRS;
                _monsterTRS.localScale = Vector3.one;
                _monsterTRS.localPosition = Vector3.zero;
                _monsterTRS.SendMessage("SetZGStatus", monster);
            }
        }
    }

    void MakeBuffShopNPC()
    {
        Transform prefab = ZGDataContainer.GetPrefab("BuffShopNPC");
        if (prefab != null)
        {
            _monsterTRS = Instantiate(prefab);
            _monsterTRS.parent = _thisTRS;
            _monsterTRS.localScale = Vector3.one;
            _monsterTRS.localPosition = Vector3.zero;
        }
    }

    void MakeSweetKnight()
    {
        Transform prefab = ZGDataContainer.GetPrefab("SweetKnight");
        if (prefab != null)
        {
            _monsterTRS = Instantiate(prefab);
            _monsterTRS.parent = _thisTRS;
            _monsterTRS.localScale = Vector3.one;
            _monsterTRS.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Shared spawner for town objects and NPCs: loads the named prefab and places it at the
    /// block's origin; a missing prefab spawns nothing.
    /// </summary>
    void MakeTownObject(string prefabName)
    {
        Transform prefab = ZGDataContainer.GetPrefab(prefabName);
        if (prefab != null)
        {
            _monsterTRS = Instantiate(prefab);
            _monsterTRS.parent = _thisTRS;
            _monsterTRS.localScale = Vector3.one;
            _monsterTRS.localPosition = Vector3.zero;
        }
    }

    void MakeWARP() { MakeTownObject("TOWN_WARP"); }
    void MakeRANK() { MakeTownObject("TOWN_RANK"); }
    void MakeTIP() { MakeTownObject("TOWN_TIP"); }
    void MakeUPGRADE_SHOP() { MakeTownObject("TOWN_UPGRADE_SHOP"); }
    void MakeACHIVEMENT() { MakeTownObject("TOWN_ACHIVEMENT"); }
    void MakePRESENT() { MakeTownObject("TOWN_PRESENT"); }
    void MakeGAMBLE() { MakeTownObject("TOWN_GAMBLE"); }
    void MakeQUEST() { MakeTownObject("TOWN_QUEST"); }
    void MakeEVENT() { MakeTownObject("TOWN_EVENT"); }
    void MakeManager() { MakeTownObject("TOWN_MANAGER"); }
    void MakeHeartAngel() { MakeTownObject("TOWN_HEARTANGEL"); }

    /// <summary>
    /// Maps the stage through Get10StageOver and looks up the block record whose code is "B" plus
    /// the stage padded to three digits, e.g. 7 gives "007"; weak blocks use crack sprite 2, hidden
    /// blocks a fixed sprite, and others the record's NAME.
    /// </summary>
    public void SetNextBlockSprite(int stage)
    {
        stage = ZGGamePlay.Get10StageOver(stage);
        string code = BlockCodeMake(stage);
        var data = (ZGExcelData_Block)ZGDataContainer.GetExcelData("Block", code);
        if (data != null)
        {
            if (_spriteRenderer != null)
            {
                Sprite sprite = null;
                if (_blockType == BLOCK_TYPE.WEAK)
                {                   
                    string spriteName = GetWeakBlockSpriteName(stage, 2);
                    sprite = ZGDataContainer.GetSprite(spriteName);
                }
                else if (_blockType == BLOCK_TYPE.STRONG || _blockType == BLOCK_TYPE.ROLL || _blockType == BLOCK_TYPE.WALL || _blockType == BLOCK_TYPE.TOWN)
                {
                    return;
                }
                else if (_blockType == BLOCK_TYPE.HIDE)
                {
                    _spriteRenderer.sprite = ZGDataContainer.GetSprite("Qblock1");
                }
                else
                {
                    sprite = ZGDataContainer.GetSprite(data.NAME);
                }

                if (sprite == null)
                {
                    ZGLog.LogError("SetNextBlockSprite > sprite is null");
                }
                else
                {


                    _spriteRenderer.sprite = sprite;
                }
            }
            else
            {
                ZGLog.LogError("SetNextBlockSprite > Sprite Renderer is null");
            }
        }
        else
        {
            ZGLog.LogError("SetNextBlockSprite > data is null");
        }
    }

    /// <summary>
    /// Turns only a NORMAL block into a WEAK one with the crack-2 sprite, so its later fall skips
    /// the wait and starts shaking at once.
    /// </summary>
    public void ChangeWeakBlock()
    {
        Sprite sprite = null;
        if (_blockType == BLOCK_TYPE.NORMAL)
        {
            string spriteName = GetWeakBlockSpriteName(_blockStage, 2);
            sprite = ZGDataContainer.GetSprite(spriteName);
            _blockType = BLOCK_TYPE.WEAK;
            _spriteRenderer.sprite = sprite;
        }
    }

    /// <summary>
    /// Produces the lookup key used by SetNextBlockSprite.
    /// </summary>
    public string BlockCodeMake(int stage)
    {
        return ZGLog.Msg("B", stage.ToString("D3"));
    }

    /// <summary>
    /// Sprite name built from "b", the mapped stage, "-" and the crack power.
    /// </summary>
    public string GetWeakBlockSpriteName(int stage, int power)
    {
        stage = ZGGamePlay.Get10StageOver(stage);
        return ZGLog.Msg("b", stage.ToString(), "-", power.ToString());
    }

    /// <summary>
    /// Assigns the sprite without a null check, so a missing name leaves the renderer with no
    /// sprite.
    /// </summary>
    void WeakBlockChange(int stage, int power)
    {
        string spriteName = GetWeakBlockSpriteName(stage, power);
        Sprite sprite = ZGDataContainer.GetSprite(spriteName);
        _spriteRenderer.sprite = sprite;
    }

    /// <summary>
    /// Only NORMAL and WEAK blocks hide; every other type stays visible.
    /// </summary>
    public void HIde()
    {
        if (_spriteRenderer != null)
        {
            if (_blockType == BLOCK_TYPE.NORMAL || _blockType == BLOCK_TYPE.WEAK)
            {
                _spriteRenderer.enabled = false;
            }
        }
    }

    /// <summary>
    /// Shows the sprite for any block type.
    /// </summary>
    public void Show()
    {
        if (_spriteRenderer != null)
        {
            _spriteRenderer.enabled = true;
        }
    }

	/// <summary>
	/// Callback of the popup opened from StandBlock; closes the application.
	/// </summary>
	public void HackSensor()
    {
        Application.Quit();
    }
}
