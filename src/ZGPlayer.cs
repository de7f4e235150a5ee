/*
 * Moves the player knight through a block-hopping level. Each left or right press starts a hop
 * toward a target that ZGBlockManager returns, FixedUpdate eases the knight toward it as the
 * upward velocity fades, and the landing block decides the outcome: attack a monster, open a
 * chest, take a coin or bounce back. The death states set in SetState shrink or drop the knight,
 * save the run's coins, best depth, quests and achievements, send server packets and later open a
 * revive or game-over popup. The timed buff slots in _buffData and the level and attack in the
 * copied _playerData change the outcome of each hop. Awake must run before Init, because it caches
 * the transform and the static player that the other methods read.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections;
using UnityEngine;

public class ZGPlayer : ZGCharacter
{
    public Animator _animator;

    public bool TEST_MODE;

    /// <summary>
    /// Cached in Awake and returned by cachedTransform. Every position, scale and landing step goes
    /// through this reference.
    /// </summary>
    private Transform _thisTRS;

    [HideInInspector]
    public bool _isJump;

    public Transform _hitEffect;

    public ZGBuffFontEffect _buffFontEffect;

    public ZGBuffFontEffect _buffFontEffect_powerUP;

    public ZGBuffFontEffect _buffFontEffect_powerDown;

    [HideInInspector]
    public ZGChest _currentChest;

    [HideInInspector]
    public ZGCoin _currentCoin;

    public SpriteRenderer _weaponSpriteRenderer;

    /// <summary>
    /// Buffered press made during a hop: 0 means none, 1 means left and 2 means right. SaveJump
    /// replays it once the knight lands.
    /// </summary>
    private int _saveButton;

    /// <summary>
    /// Coins taken during the current run. SetState adds them to ZGPlayerData._coin on death and
    /// then zeroes this field, so they are saved only once.
    /// </summary>
    public int _coin;

    public int _dieCount;

    public bool _isHitModePlay;

    /// <summary>
    /// Bit mask of SHOP_BUFF flags, tested by IsInShopBuff and AutoJump. Init clears it.
    /// </summary>
    public int _shopBuff;

    public bool _isAuto;

    /// <summary>
    /// World position the current hop is heading for. FixedUpdate lerps toward it, and JumpCheck
    /// ends the hop within 0.1 units of it.
    /// </summary>
    private Vector3 _endPos = Vector3.zero;

    public float _jumpPower = 1f;

    public Vector2 _hitEffectOffset = Vector3.zero;

    public float _dropDieSpd = 1f;

    /// <summary>
    /// Seconds BlockDieUpdate waits before it disables the collider. Init and Revive reset it to
    /// 0.5.
    /// </summary>
    private float _blockDieWaitTIme = 0.5f;

    public ZGExcelData_Knight _playerData = new ZGExcelData_Knight();

    public ZGExcelData_Weapon _playerWeaponData = new ZGExcelData_Weapon();

    /// <summary>
    /// Buff slots indexed by kind, as SetBuff assigns them: 0 is shield, 1 is one-punch and 2 is
    /// reverse.
    /// </summary>
    public ZGBUFFData[] _buffData = new ZGBUFFData[3];

    private ZGBUFFUpdate_SHIELD _shildBuffUpdate = new ZGBUFFUpdate_SHIELD();

    private ZGBUFFFUpdate_ONEFUNCH _onefunchUpdate = new ZGBUFFFUpdate_ONEFUNCH();

    private ZGBUFFFUpdate_REVERSE _reverseUpdate = new ZGBUFFFUpdate_REVERSE();

    /// <summary>
    /// Remaining seconds of reversed controls. While it is above zero, KeyProcess swaps left and
    /// right.
    /// </summary>
    private float _keyReverseTime = 5f;

    public ZGPacket_SetUserInfo _setuserInfo = new ZGPacket_SetUserInfo();

    /// <summary>
    /// Static, so it blocks input from every source that goes through KeyProcess. OnPlayTransformer
    /// sets and clears it.
    /// </summary>
    public static bool KEY_LOCK;

    /// <summary>
    /// Set once the transformer animation has started, so JumpCheck does not start it again on
    /// later landings.
    /// </summary>
    private bool _isPlayTransformerChange;

    /// <summary>
    /// Accumulates every frame and is never reset by input, so the WAIT daily quest fires every 15
    /// seconds of play.
    /// </summary>
    private float _waitTime;

    /// <summary>
    /// Holds the ObscuredInt-encrypted form of the heart count. Read and write it only through
    /// HEART_COUNT.
    /// </summary>
    private int _heart_count;

    /// <summary>
    /// Stage number below which a move shop buff keeps auto play running.
    /// </summary>
    public int _autoStage = 4;

    public static ZGPlayer player = null;

    public static bool tutorialPlay = false;

    public Transform cachedTransform
    {
        get
        {
            return this._thisTRS;
        }
    }

    /// <summary>
    /// Stores the value encrypted and decrypts it on each read. The setter also refreshes the heart
    /// UI, so ZGUIManager._instance must exist before any assignment.
    /// </summary>
    public int HEART_COUNT
    {
        get
        {
            return ObscuredInt.Decrypt(this._heart_count);
        }
        set
        {
            this._heart_count = ObscuredInt.Encrypt(value);
            ZGUIManager._instance._heartUI.Refresh();
        }
    }

    /// <summary>
    /// Sets the packet type sent on death and registers this instance as the static player, so
    /// static callers and SetState can reach it.
    /// </summary>
    private void Awake()
    {
        this._setuserInfo._packetType = SERVER_PACKET.SET_USER_INFO;
        ZGPlayer.player = this;
        this._thisTRS = base.transform;
    }

    /// <summary>
    /// Falls back to K001 and W001 when no knight or weapon code has been saved. The sheet rows are
    /// copied into this instance's data only when the lookup finds them.
    /// </summary>
    private void Start()
    {
        if (string.IsNullOrEmpty(ZGPlayerData._last_knight))
        {
            ZGPlayerData._last_knight = "K001";
        }
        if (string.IsNullOrEmpty(ZGPlayerData._wcode))
        {
            ZGPlayerData._wcode = "W001";
        }
        ZGExcelData_Knight knightData = (ZGExcelData_Knight)ZGDataContainer.GetExcelData("Knight", ZGPlayerData._last_knight);
        if (knightData != null)
        {
            knightData.Copy(this._playerData);
        }
        ZGExcelData_Weapon weaponData = (ZGExcelData_Weapon)ZGDataContainer.GetExcelData("Weapon", ZGPlayerData._wcode);
        if (weaponData != null)
        {
            weaponData.Copy(this._playerWeaponData);
        }
    }

    /// <summary>
    /// Resets the knight for a new run and loads the given sheet rows. With either argument null,
    /// nothing at all happens.
    /// </summary>
    public void Init(ZGExcelData_Knight playersData, ZGExcelData_Weapon weaponData)
    {
        if (playersData != null && weaponData != null)
        {
            this.SetState((int)CHARACTER_STATE_TYPE.LIFE);
            this._thisTRS.localScale = Vector3.one;
            this._thisTRS.localPosition = Vector3.zero;
            this._stateUpdate = null;
            base._spriteRender.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
            this._isJump = false;
            base._spriteRender.GetComponent<Collider2D>().enabled = true;
            base._spriteRender.transform.localPosition = Vector3.zero;
            this._blockDieWaitTIme = 0.5f;
            this._animator.speed = 1f;
            this._isAuto = false;
            this._shopBuff = 0;
            // Ends every active buff through its updater, so effects from a previous run do not
            // carry over.
            for (int i = 0; i < this._buffData.Length; i++)
            {
                if (this._buffData[i].BUFF == PLAYER_BUFF.ONEPUNCH)
                {
                    this._onefunchUpdate.End(this._buffData[i]);
                }
                else
                {
                    if (this._buffData[i].BUFF == PLAYER_BUFF.SHIELD)
                    {
                        this._shildBuffUpdate.End(this._buffData[i]);
                    }
                    else
                    {
                        if (this._buffData[i].BUFF == PLAYER_BUFF.REVERSE)
                        {
                            this._reverseUpdate.End(this._buffData[i]);
                        }
                    }
                }
            }
            // Gives the one-punch slot's effect object the knight's own sprite, named after the
            // knight with a _fever suffix.
            SpriteRenderer component = this._buffData[1]._effectObject.GetComponent<SpriteRenderer>();
            string feverSpriteName = ZGLog.Msg(new string[]
            {
                playersData.NAME,
                "_fever"
            });
            component.sprite = ZGDataContainer.GetSprite(feverSpriteName);
            // Fills the hearts to the number of heart sprites in the UI.
            this.HEART_COUNT = ZGUIManager._instance._heartUI._heart.Length;
            playersData.Copy(this._playerData);
            // LEVEL starts at the knight's sheet attack, read before ATT is overwritten below with
            // the weapon-based value. Damage on hit is ATT plus LEVEL.
            this._playerData.LEVEL = this._playerData.ATT;
            this._playerData.PENALTY = 0;
            this._playerData.TOTAL_KILL_COUNT = 0;
            this._playerData.NEXT_EXP = 5;
            this._saveButton = 0;
            this._keyReverseTime = 0f;
            this._coin = 0;
            // Falls back to the ZIG controller when the knight has no name. For example, a name of
            // X gives the controller name CTRL_X.
            string knightName = !string.IsNullOrEmpty(this._playerData.NAME) ? this._playerData.NAME : "ZIG";
            string controllerName = ZGLog.Msg(new string[]
            {
                "CTRL_",
                knightName
            });
            this._animator.runtimeAnimatorController = ZGDataContainer.GetRuntimeAnimatorController(controllerName);
            this._animator.SetInteger("Change", (int)ANIMATION_TYPE.IDLE);
            // Only this knight code starts on animator state 101 and re-arms the transformer
            // change for the run.
            if (this._playerData.CODE.Equals("K059"))
            {
                this._animator.SetInteger("Change", 101);
                this._isPlayTransformerChange = false;
            }
            weaponData.Copy(this._playerWeaponData);
            // Attack is the weapon damage plus the weapon level, raised by the knight's weapon
            // skill and then truncated. For example, damage 10 and level 2 with WEAPON_15 give 12
            // + 1.8 = 13.8, which is stored as 13.
            float attack = this._playerWeaponData.DAMAGE + ZGPlayerData._wlevel;
            switch (this._playerData.SKILL)
            {
                case KNIGHT_SKILL.WEAPON:
                    attack += attack * (this._playerData.INCREASE * 0.01f);
                    break;
                case KNIGHT_SKILL.WEAPON_15:
                    attack += attack * 0.15f;
                    break;
                case KNIGHT_SKILL.WEAPON_10:
                    attack += attack * 0.1f;
                    break;
                case KNIGHT_SKILL.WEAPON_5:
                    attack += attack * 0.05f;
                    break;
            }
            this._playerData.ATT = (int)attack;
            string weaponSpriteName = ZGLog.Msg(new string[]
            {
                this._playerWeaponData.NUMBER.ToString(),
                ".",
                this._playerWeaponData.NAME
            });
            this._weaponSpriteRenderer.sprite = ZGDataContainer.GetSprite(weaponSpriteName);
            this._weaponSpriteRenderer.transform.parent.gameObject.SetActive(true);
            this._weaponSpriteRenderer.transform.parent.localRotation = Quaternion.Euler(Vector3.zero);
            ZGPlayerInfoUi.Refresh();
            // Quest data is refreshed with the new attack only once the server user info has
            // loaded.
            if (ZGPacket_GetUserInfo._serverDataLoad)
            {
                ZGDataContainer.GetQuest(this._playerData.ATT);
                ZGTownNPC.QuestStateRefresh();
                ZGPlayerInfoUi.DailyQuestRefresh();
            }
            for (int j = 0; j < ZGLogin._fBData.Count; j++)
            {
                ZGLogin._fBData[j].IsMakeBlockImg = false;
            }
        }
    }

    /// <summary>
    /// Places the knight at InitPos after the base Init has zeroed its local position, then
    /// refreshes the info UI again.
    /// </summary>
    public void Init(ZGExcelData_Knight playersData, ZGExcelData_Weapon weaponData, Vector3 InitPos)
    {
        this.Init(playersData, weaponData);
        this._thisTRS.position = InitPos;
        ZGPlayerInfoUi.Refresh();
    }

    /// <summary>
    /// A block qualifies for auto play only when it exists, holds no soldier or buff shop object,
    /// and is not a wall.
    /// </summary>
    private bool isAutoBlock(ZGBlock block)
    {
        return block != null && block._blockObjectType != BLOCK_OBJECT.SOLDIER && block._blockObjectType != BLOCK_OBJECT.SOLDIER_STOP && block._blockObjectType != BLOCK_OBJECT.BUFF_SHOP && block._blockType != BLOCK_TYPE.WALL;
    }

    /// <summary>
    /// Auto play of a move buff (ZGShopBuffSlot.Apply sets _autoStage): until the stage reaches
    /// _autoStage the knight hops by himself onto the next block that isAutoBlock allows, left
    /// first; then the player hops by hand.
    /// </summary>
    private void AutoJump()
    {
        // Every shop buff but ATTACK_10 is a move buff.
        this._isAuto = (this._shopBuff & ~(int)SHOP_BUFF.ATTACK_10) != 0 && ZGGamePlay.Stage < this._autoStage;
        // Auto play only starts a hop while the knight is alive and standing, never mid-air.
        if (this._isAuto && !this._isJump && this._charaterType == CHARACTER_STATE_TYPE.LIFE)
        {
            if (this.isAutoBlock(ZGBlockManager._currentBlock._leftScript))
            {
                this.Clk_Left();
            }
            else if (this.isAutoBlock(ZGBlockManager._currentBlock._rightScript))
            {
                this.Clk_RIght();
            }
        }
    }

    /// <summary>
    /// Order matters here. JumpCheck finishes a landing before AutoJump looks for the next hop, so
    /// auto play can jump again in the same frame.
    /// </summary>
    private void Update()
    {
        this._waitTime += Time.deltaTime;
        if (this._waitTime > 15f)
        {
            ZGExcelLoader_DailyQuest.QuestPlay(DALILYQUEST_TYPE.WAIT);
            this._waitTime = 0f;
        }
        if (this._stateUpdate != null)
        {
            this._stateUpdate();
        }
        this.JumpCheck();
        this.AutoJump();
        // Each slot is passed to the updater that matches its current buff kind. Slots holding any
        // other buff are left alone.
        for (int i = 0; i < this._buffData.Length; i++)
        {
            if (this._buffData[i].BUFF == PLAYER_BUFF.ONEPUNCH)
            {
                this._onefunchUpdate.Update(this._buffData[i]);
            }
            else
            {
                if (this._buffData[i].BUFF == PLAYER_BUFF.SHIELD)
                {
                    this._shildBuffUpdate.Update(this._buffData[i]);
                }
                else
                {
                    if (this._buffData[i].BUFF == PLAYER_BUFF.REVERSE)
                    {
                        this._reverseUpdate.Update(this._buffData[i]);
                    }
                }
            }
        }
        if (this._keyReverseTime > 0f)
        {
            this._keyReverseTime -= Time.deltaTime;
        }
    }

    /// <summary>
    /// lerpFactor is (1 - vertical velocity) * 0.5. At the jump's start velocity of 1 it is 0, so
    /// the knight does not move sideways, and it grows as he falls. Vector3.Lerp clamps it to 1.
    /// Outside the LIFE state, the knight keeps sliding toward _endPos with no landing logic.
    /// </summary>
    private void FixedUpdate()
    {
        float lerpFactor = (1f - base._spriteRender.GetComponent<Rigidbody2D>().velocity.y) * 0.5f;
        if (this._charaterType != CHARACTER_STATE_TYPE.LIFE)
        {
            this._thisTRS.position = Vector3.Lerp(this._thisTRS.position, this._endPos, lerpFactor);
        }
        else
        {
            this.JumpFixedUpdate();
        }
    }

    /// <summary>
    /// Counts down the shield and one-punch timers and clears a slot to NONE once its timer reaches
    /// zero.
    /// </summary>
    private void BuffChecked()
    {
        for (int i = 0; i < this._buffData.Length; i++)
        {
            if (this._buffData[i].BUFF == PLAYER_BUFF.ONEPUNCH || this._buffData[i].BUFF == PLAYER_BUFF.SHIELD)
            {
                this._buffData[i].TIME -= Time.deltaTime;
                if (this._buffData[i].TIME <= 0f)
                {
                    this._buffData[i].BUFF = PLAYER_BUFF.NONE;
                }
            }
        }
    }

    /// <summary>
    /// Handles the hop while the knight is alive. Until the vertical velocity drops below 0.6
    /// (lerpFactor 0.2), he only eases toward _endPos. After that, the block he is landing on
    /// decides what happens.
    /// </summary>
    private void JumpFixedUpdate()
    {
        float lerpFactor = (1f - base._spriteRender.GetComponent<Rigidbody2D>().velocity.y) * 0.5f;
        if (this._isJump)
        {
            if (lerpFactor > 0.2f)
            {
                if (ZGBlockManager._currentBlock != null)
                {
                    // If the current block has moved more than 0.05 units away from the jump
                    // target, the landing is treated as a miss and the hero falls (DROP_DIE).
                    float distance = Vector2.Distance(this._endPos, ZGBlockManager._currentBlock._thisTRS.position);
                    if (distance > 0.05f)
                    {
                        this.SetState((int)CHARACTER_STATE_TYPE.DROP_DIE);
                        return;
                    }
                    // Re-targets onto the block's own position, so the ease follows the block's
                    // small movement.
                    this._endPos = ZGBlockManager._currentBlock.transform.position;
                }
                if (ZGBlockManager._currentBlock == null)
                {
                    // With no block to land on, test mode bounces the knight back instead of
                    // killing him.
                    if (this.TEST_MODE)
                    {
                        this._endPos = ZGBlockManager.BeforeMove(this, this._isLeft);
                        this._thisTRS.position = Vector3.Lerp(this._thisTRS.position, this._endPos, lerpFactor);
                    }
                    else
                    {
                        this.SetState((int)CHARACTER_STATE_TYPE.DROP_DIE);
                    }
                }
                else if (ZGBlockManager._currentBlock._blockType == BLOCK_TYPE.WALL)
                {
                    // A wall sends the knight back toward the position BeforeMove returns.
                    this._endPos = ZGBlockManager.BeforeMove(this, this._isLeft);
                    this._thisTRS.position = Vector3.Lerp(this._thisTRS.position, this._endPos, lerpFactor);
                }
                else
                {
                    if (ZGBlockManager._currentBlock._monsterTRS != null)
                    {
                        // The monster takes the knight's ATT plus LEVEL as damage, and the knight
                        // is sent back toward the position BeforeMove returns.
                        ZGBlockManager._currentBlock._monsterTRS.SendMessage("Hit", this._playerData.ATT + this._playerData.LEVEL);
                        this._endPos = ZGBlockManager.BeforeMove(this, this._isLeft);
                    }
                    else
                    {
                        if (ZGBlockManager._currentBlock._chestTRS != null)
                        {
                            // The chest handler moves the knight itself, so no lerp follows here.
                            this.ActionChest(lerpFactor);
                        }
                        else
                        {
                            if (ZGBlockManager._currentBlock._monsterTRS == null)
                            {
                                if (ZGBlockManager._currentBlock._coinTRS != null)
                                {
                                    // Takes one coin from the block, or two under the coin double
                                    // buff.
                                    this.ActionCoin(1);
                                }
                                else
                                {
                                    if (ZGBlockManager._currentBlock._angelTRS != null)
                                    {
                                        ZGBlockManager._currentBlock._angelTRS.SendMessage("Stand");
                                    }
                                }
                                // Runs for an empty, coin or angel block. The knight keeps easing
                                // onto the block.
                                this._thisTRS.position = Vector3.Lerp(this._thisTRS.position, this._endPos, lerpFactor);
                            }
                        }
                    }
                }
            }
            else
            {
                this._thisTRS.position = Vector3.Lerp(this._thisTRS.position, this._endPos, lerpFactor);
            }
        }
        // Eases any jump squash back toward unit scale in every state. Outside LIFE, this scale
        // change and the one in DropDieUpdate both apply in the same frames.
        this._thisTRS.localScale = Vector3.Lerp(this._thisTRS.localScale, Vector3.one, Time.deltaTime);
    }

    /// <summary>
    /// Ends a hop when the knight comes within 0.1 units of _endPos. It snaps him onto the target,
    /// stands him on the current block and resets the idle animation.
    /// </summary>
    private void JumpCheck()
    {
        if (this._charaterType != CHARACTER_STATE_TYPE.LIFE)
        {
            return;
        }
        float distance = Vector3.Distance(this._thisTRS.position, this._endPos);
        if (distance <= 0.1f && this._isJump)
        {
            this._thisTRS.position = this._endPos;
            this._isJump = false;
            this._thisTRS.localScale = Vector3.one;
            base._spriteRender.transform.localPosition = Vector3.zero;
            ZGBlockManager._currentBlock.StandBlock(this._thisTRS);
            this._animator.SetInteger("Change", (int)ANIMATION_TYPE.IDLE);
            // For knight K059, landing on a block whose _isMake is set starts the transformer
            // animation once and locks input.
            if (this._playerData.CODE.Equals("K059") && ZGBlockManager._currentBlock._isMake && !this._isPlayTransformerChange)
            {
                ZGPlayer.player.OnPlayTransformer(true);
            }
            if (this._saveButton != 0)
            {
                // Replays a press that was buffered mid-jump one frame later, after this landing
                // has finished.
                base.StartCoroutine(this.SaveJump());
            }
        }
    }

    /// <summary>
    /// Waits one frame, then re-issues the saved direction through the normal click path, so
    /// reversal and the lock still apply. The buffer is cleared afterward either way.
    /// </summary>
    private IEnumerator SaveJump()
    {
        yield return null;
        if (this._saveButton == 1)
        {
            this.Clk_Left();
        }
        else
        {
            if (this._saveButton == 2)
            {
                this.Clk_RIght();
            }
        }
        this._saveButton = 0;
        yield break;
    }

    /// <summary>
    /// Starts a hop in the given direction, or buffers it if a hop is already under way. Hit mode
    /// accepts only right presses.
    /// </summary>
    public void KeyProcess(bool isLeft)
    {
        if (ZGPlayer.KEY_LOCK)
        {
            return;
        }
        if (ZGGamePlay.GameMode == GAME_MODE.HITMODE && isLeft)
        {
            return;
        }
        if (this._thisTRS.position.z > 12f)
        {
            ZGUIManager.TouchDestory();
        }
        // This is set before the jump test, so a press during a hop also changes _isLeft, which
        // JumpFixedUpdate passes to BeforeMove.
        this._isLeft = isLeft;
        if (!this._isJump)
        {
            if (this._charaterType != CHARACTER_STATE_TYPE.LIFE)
            {
                return;
            }
            this._isJump = true;
            // Reversal swaps the direction only for a hop that is about to start. A buffered press
            // stores the raw direction and is reversed when SaveJump replays it.
            if (this._keyReverseTime > 0f)
            {
                this._isLeft = !this._isLeft;
            }
            base._spriteRender.transform.localRotation = (!this._isLeft ? ZGCharacter.RIght : ZGCharacter.Left);
            // The vertical velocity given here drives lerpFactor, so _jumpPower sets how long the
            // knight rises before he moves toward _endPos.
            base._spriteRender.GetComponent<Rigidbody2D>().velocity = Vector3.up * this._jumpPower;
            this._thisTRS.localScale = new Vector3(1f, 0.9f, 1f);
            this._endPos = ZGBlockManager.NextMove(this, this._isLeft);
            // Hops started by auto play do not play the jump sound.
            if (!this._isAuto)
            {
                ZGSoundMgr.PlaySound("Jump");
            }
            this._animator.SetInteger("Change", (int)ANIMATION_TYPE.JUMP);
        }
        else
        {
            // Stores the direction of the press made mid-jump: 1 for left, 2 for right.
            this._saveButton = (!this._isLeft ? 2 : 1);
        }
    }

    public void Clk_Left()
    {
        this.KeyProcess(true);
    }

    public void Clk_RIght()
    {
        this.KeyProcess(false);
    }

    /// <summary>
    /// Spawns a hit effect at the target's position, shifted by _hitEffectOffset and placed at z 0.
    /// A null target only logs an error.
    /// </summary>
    public void DrawHItEffect(Transform target)
    {
        if (target != null)
        {
            Transform effect = UnityEngine.Object.Instantiate<Transform>(this._hitEffect);
            if (effect != null)
            {
                Vector3 position = target.position;
                position.x += this._hitEffectOffset.x;
                position.y += this._hitEffectOffset.y;
                position.z = 0f;
                effect.position = position;
            }
        }
        else
        {
            ZGLog.LogError("Target is Null");
        }
    }

    /// <summary>
    /// Applies the new character state. Most states choose a per-frame _stateUpdate and freeze the
    /// animator. BLOCK_DIE and DROP_DIE also save the run's results.
    /// </summary>
    public override void SetState(int state)
    {
        this._charaterType = (CHARACTER_STATE_TYPE)state;
        switch (this._charaterType)
        {
            default:
                this._stateUpdate = null;
                break;
            case CHARACTER_STATE_TYPE.LIFE:
                this._thisTRS.localScale = Vector3.one;
                this._stateUpdate = null;
                this._animator.SetInteger("Change", (int)ANIMATION_TYPE.IDLE);
                this._animator.speed = 1f;
                base._spriteRender.GetComponent<Collider2D>().enabled = true;
                base._spriteRender.transform.localPosition = Vector3.zero;
                break;
            case CHARACTER_STATE_TYPE.BLOCK_DIE:
                ZGSoundMgr.PlaySound("spring");
                this._stateUpdate = new ZGCharacter.delegateStateUpdate(this.BlockDieUpdate);
                this._animator.SetInteger("Change", (int)ANIMATION_TYPE.IDLE);
                this._animator.speed = 0f;
                break;
            case CHARACTER_STATE_TYPE.DROP_DIE:
                ZGSoundMgr.PlaySound("falling");
                this._stateUpdate = new ZGCharacter.delegateStateUpdate(this.DropDieUpdate);
                this._animator.SetInteger("Change", (int)ANIMATION_TYPE.IDLE);
                this._animator.speed = 0f;
                break;
            case CHARACTER_STATE_TYPE.FIRE_DIE:
                ZGSoundMgr.PlaySound("falling");
                // FIRE_DIE reuses the shrinking death but is not part of the result saving below.
                this._stateUpdate = new ZGCharacter.delegateStateUpdate(this.DropDieUpdate);
                this._animator.SetInteger("Change", (int)ANIMATION_TYPE.IDLE);
                this._animator.speed = 0f;
                break;
            case CHARACTER_STATE_TYPE.HIT_MODE_CLEAR:
                // Hit-mode clear has no per-frame update and opens the result popup after 3
                // seconds.
                base.Invoke("DiePopupTimeChecked", 3f);
                this._animator.SetInteger("Change", (int)ANIMATION_TYPE.IDLE);
                this._animator.speed = 0f;
                ZGUIManager._instance._bossKillEffect.OnPlay();
                break;
        }
        if (this._charaterType == CHARACTER_STATE_TYPE.BLOCK_DIE || this._charaterType == CHARACTER_STATE_TYPE.DROP_DIE)
        {
            // Depth is the knight's z position truncated to an integer.
            int depth = (int)ZGPlayer.player.cachedTransform.position.z;
            if (ZGBlockManager._saveBlock != null)
            {
                int savedDepth = (int)ObscuredFloat.Decrypt(ZGBlockManager._saveBlock._encryptZ);
                // Depth must lie within 5 of the decrypted z of the saved block. For example, a
                // saved z of 40 accepts depths from 35 to 45. Outside that range, an error popup
                // opens, time stops, and nothing from the run is saved.
                if (depth < savedDepth - 5 || depth > savedDepth + 5)
                {
                    ZGUIManager.OpenErrorPopup("ID_HACK_SENSOR", new Action(ZGBlockManager._saveBlock.HackSensor));
                    Time.timeScale = 0f;
                    this._stateUpdate = null;
                    return;
                }
            }
            ZGUIManager.TouchDestory();
            ZGPlayerData._coin += this._coin;
            if (ZGPlayerData._best < depth)
            {
                ZGPlayerData._best = depth;
            }
            ZGExcelLoader_DailyQuest.QuestPlay(DALILYQUEST_TYPE.ARRIVE, depth);
            ZGExcelData_Achivement[] achivementsList = ZGDataContainer.GetAchivementsList();
            for (int i = 0; i < achivementsList.Length; i++)
            {
                // An arrival achievement is raised to this depth when it has no record yet or its
                // record is lower.
                if (achivementsList[i].TYPE == ACHIVEMENT_TYPE.ARRIVAL)
                {
                    bool hasRecord = false;
                    for (int j = 0; j < ZGPlayerData._achivementData.Count; j++)
                    {
                        if (ZGPlayerData._achivementData[j].KEY.Equals(achivementsList[i].CODE))
                        {
                            hasRecord = true;
                            if (ZGPlayerData._achivementData[j].QUEST_COUNT < depth)
                            {
                                ZGPlayerData.SetQuestCnt(achivementsList[i], depth);
                            }
                        }
                    }
                    if (!hasRecord)
                    {
                        ZGPlayerData.SetQuestCnt(achivementsList[i], depth);
                    }
                }
                else
                {
                    // Fail achievements count by target: LESS_100 below depth 100, OVER_1000 at
                    // 1000 or more, and FAIL on every death.
                    if (achivementsList[i].TYPE == ACHIVEMENT_TYPE.FAIL)
                    {
                        if (depth < 100 && achivementsList[i].TARGET_ID.Equals("LESS_100"))
                        {
                            ZGPlayerData.AddQuestCnt(achivementsList[i]);
                        }
                        else
                        {
                            if (depth >= 1000 && achivementsList[i].TARGET_ID.Equals("OVER_1000"))
                            {
                                ZGPlayerData.AddQuestCnt(achivementsList[i]);
                            }
                            else
                            {
                                if (achivementsList[i].TARGET_ID.Equals("FAIL"))
                                {
                                    ZGPlayerData.AddQuestCnt(achivementsList[i]);
                                }
                            }
                        }
                    }
                }
            }
            // When Verify returns true, a Die error log with the last knight and weapon codes is
            // sent before the regular packets.
            if (ZGPacket_GetUserInfo.Verify(ZGPlayer.player._playerWeaponData.CODE, ZGPlayer.player._playerData.CODE))
            {
                ((ZGPacket_SetErrorLog)ZGWWW._errorLogData).errorCODE = "Die";
                ((ZGPacket_SetErrorLog)ZGWWW._errorLogData).errorTEXT = string.Format("{0}/{1}", ZGPlayerData._last_knight, ZGPlayerData._wcode);
                ZGWWW.Connect(ZGWWW._errorLogData);
            }
            ZGWWW.Connect(this._setuserInfo);
            ZGWWW.Connect(ZGWWW._getLimitEdition);
            // Cleared so that the coins added to the total above cannot be counted again.
            this._coin = 0;
        }
    }

    /// <summary>
    /// Shrinks every axis by _dropDieSpd per second. An axis below 0.2 snaps to 0.01. For example,
    /// at speed 1 from scale 1, this takes about 0.8 seconds. Once all three axes sit at 0.01, the
    /// update stops and the popup check is scheduled one second later.
    /// </summary>
    public void DropDieUpdate()
    {
        Vector3 localScale = this._thisTRS.localScale;
        localScale.x -= Time.deltaTime * this._dropDieSpd;
        localScale.y -= Time.deltaTime * this._dropDieSpd;
        localScale.z -= Time.deltaTime * this._dropDieSpd;
        if (localScale.x < 0.2f)
        {
            localScale.x = 0.01f;
        }
        if (localScale.y < 0.2f)
        {
            localScale.y = 0.01f;
        }
        if (localScale.z < 0.2f)
        {
            localScale.z = 0.01f;
        }
        this._thisTRS.localScale = localScale;
        if (localScale.x <= 0.01f && localScale.y <= 0.01f && localScale.z <= 0.01f)
        {
            this._stateUpdate = null;
            if (ZGGamePlay.ScreenShot != null)
            {
                ZGGamePlay.ScreenShot();
            }
            base.Invoke("DiePopupTimeChecked", 1f);
        }
    }

    /// <summary>
    /// After _blockDieWaitTIme runs out, the collider is turned off so the sprite falls through.
    /// The death finishes once the sprite is more than one screen height below the viewport's
    /// bottom edge.
    /// </summary>
    public void BlockDieUpdate()
    {
        this._blockDieWaitTIme -= Time.deltaTime;
        if (this._blockDieWaitTIme <= 0f)
        {
            base._spriteRender.GetComponent<Collider2D>().enabled = false;
        }
        if (Camera.main.WorldToViewportPoint(base._spriteRender.transform.position).y < -1f)
        {
            if (ZGGamePlay.ScreenShot != null)
            {
                ZGGamePlay.ScreenShot();
            }
            this._stateUpdate = null;
            base.Invoke("DiePopupTimeChecked", 1f);
        }
    }

    /// <summary>
    /// In normal mode, a remaining heart offers the revive popup and no hearts give the game-over
    /// popup. In other modes, the z depth is sent as the hit count and a local notification is
    /// scheduled.
    /// </summary>
    private void DiePopupTimeChecked()
    {
        if (ZGGamePlay.GameMode == GAME_MODE.NORMAL)
        {
            if (this.HEART_COUNT > 0)
            {
                ZGUIManager._instance._revivePopup.SetActive(true);
            }
            else
            {
                ZGUIManager.PlayerDiePopupCall();
            }
        }
        else
        {
            ZGExcelLoader_DailyQuest.QuestPlay(DALILYQUEST_TYPE.HITMODE);
            ((ZGPacket_SetHitModeData)ZGWWW._setHitModeData)._hitCount = (int)this.cachedTransform.position.z;
            ZGWWW.Connect(ZGWWW._setHitModeData);
            ZGUIManager.PlayerDiePopupCall();
            string localText = ZGLocalize.Text("Hitmode");
            FuncManager.LocalPush(200, localText, 1, 5);
        }
        ZGExcelLoader_DailyQuest.QuestPlay(DALILYQUEST_TYPE.DIE);
    }

    /// <summary>
    /// Finds a block near the death depth, marks it safe and stands the knight on its left
    /// position, or on its right position when there is no left script.
    /// </summary>
    public void Revive()
    {
        float depth = ZGPlayer.player.cachedTransform.position.z;
        // A fall death looks one unit back in depth for the revive block.
        if (this._charaterType == CHARACTER_STATE_TYPE.DROP_DIE)
        {
            depth -= 1f;
        }
        // If no block is found (the town's pattern alone) the hero revives where he stands.
        ZGBlock reviveBlock = ZGBlockManager.FindBlock(depth);
        if (reviveBlock != null)
        {
            this._blockDieWaitTIme = 0.5f;
            ZGBlockManager.SetSafeBlock(reviveBlock);
            if (reviveBlock._blockObjectType != BLOCK_OBJECT.BOSS)
            {
                // Every block except a boss block has its monsters turned into gold through
                // ChangeMonsterToGold with the value 5.
                ZGBlockManager.ChangeMonsterToGold(reviveBlock, 5);
            }
            this.SetState((int)CHARACTER_STATE_TYPE.LIFE);
            this._thisTRS.localPosition = (this._endPos = (reviveBlock._leftScript == null ? reviveBlock._right.position : reviveBlock._left.position));
            ZGBlockManager._currentBlock = (reviveBlock._leftScript == null ? reviveBlock._rightScript : reviveBlock._leftScript);
            ZGBlockManager._currentBlock.StandBlock(this._thisTRS);
        }
        else
        {
            this.SetState((int)CHARACTER_STATE_TYPE.LIFE);
            this._endPos = this._thisTRS.position;
        }
        // Drops any press buffered before death, so it is not replayed after revival.
        this._saveButton = 0;
        ZGExcelLoader_DailyQuest.QuestPlay(DALILYQUEST_TYPE.REVIVE);
    }

    /// <summary>
    /// Applies a picked-up buff. Pickups during auto play are ignored completely, including the
    /// quest count.
    /// </summary>
    public void SetBuff(PLAYER_BUFF buff)
    {
        if (!this._isAuto)
        {
            ZGExcelLoader_DailyQuest.QuestPlay(DALILYQUEST_TYPE.BUFF, buff);
            ZGLog.Log(buff.ToString());
            switch (buff)
            {
                case PLAYER_BUFF.ONEPUNCH:
                    this._buffData[1].BUFF = buff;
                    // Timed buffs last 5 seconds, or 10 seconds when the knight's skill matches
                    // the buff or is BUFF_ANGEL.
                    this._buffData[1].TIME = 5f;
                    if (this._playerData.SKILL == KNIGHT_SKILL.BUFF_ANGEL || this._playerData.SKILL == KNIGHT_SKILL.BUFF_ONEPUNCH)
                    {
                        this._buffData[1].TIME *= 2f;
                    }
                    ZGSoundMgr.PlayBGMSound("onepunch");
                    break;
                case PLAYER_BUFF.SHIELD:
                    this._buffData[0].BUFF = buff;
                    this._buffData[0].TIME = 5f;
                    if (this._playerData.SKILL == KNIGHT_SKILL.BUFF_ANGEL || this._playerData.SKILL == KNIGHT_SKILL.BUFF_SHIELD)
                    {
                        this._buffData[0].TIME *= 2f;
                    }
                    ZGSoundMgr.PlaySound("shield");
                    break;
                case PLAYER_BUFF.ALLGOLD:
                    ZGBlockManager.ChangeMonsterToGold(ZGBlockManager._currentBlock, 0);
                    break;
                case PLAYER_BUFF.POWERUP:
                    // Power-up adds one level, or two with a matching skill.
                    this._playerData.LEVEL++;
                    if (this._playerData.SKILL == KNIGHT_SKILL.BUFF_ANGEL || this._playerData.SKILL == KNIGHT_SKILL.BUFF_ATTACK)
                    {
                        this._playerData.LEVEL++;
                    }
                    ZGSoundMgr.PlaySound("powerup");
                    this.PowerUPEffect();
                    ZGPlayerInfoUi.Refresh();
                    break;
                case PLAYER_BUFF.POWERDOWN:
                    if (this._playerData.SKILL != KNIGHT_SKILL.IMMUNITY_DOWN)
                    {
                        // Power-down never takes the level below 1.
                        this._playerData.LEVEL--;
                        if (this._playerData.LEVEL <= 0)
                        {
                            this._playerData.LEVEL = 1;
                        }
                        ZGSoundMgr.PlaySound("powerdown");
                        this.PowerDownEffect();
                        ZGPlayerInfoUi.Refresh();
                    }
                    break;
                case PLAYER_BUFF.WEAK:
                    if (this._playerData.SKILL != KNIGHT_SKILL.IMMUNITY_WEEK)
                    {
                        ZGBlockManager.ChangeNormalBlockToWeakBlock(ZGBlockManager._currentBlock, 0);
                    }
                    break;
                case PLAYER_BUFF.REVERSE:
                    if (this._playerData.SKILL != KNIGHT_SKILL.IMMUNITY_REVERSE)
                    {
                        this._buffData[2].BUFF = buff;
                        // The reverse timer lives in _keyReverseTime, which KeyProcess checks. The
                        // slot's TIME is given the same 5 seconds.
                        this._keyReverseTime = 5f;
                        this._buffData[2].TIME = this._keyReverseTime;
                        ZGSoundMgr.PlaySound("confuse");
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Counts a kill toward the next level. Levels start 5 kills apart, and each level that is a
    /// multiple of 5 adds one to PENALTY. For example, reaching level 10 with PENALTY already at 1
    /// sets it to 2, so the next level needs 7 kills.
    /// </summary>
    public void Expup()
    {
        this._playerData.TOTAL_KILL_COUNT++;
        this._playerData.NEXT_EXP--;
        if (this._playerData.NEXT_EXP <= 0)
        {
            this._playerData.LEVEL++;
            this.LevelUPEffect();
            ZGPlayerInfoUi.Refresh();
            if (this._playerData.LEVEL % 5 == 0)
            {
                this._playerData.PENALTY++;
            }
            this._playerData.NEXT_EXP = 5 + this._playerData.PENALTY;
        }
    }

    private void LevelUPEffect()
    {
        if (this._buffFontEffect != null)
        {
            ZGSoundMgr.PlaySound("levelup");
            this._buffFontEffect.SendMessage("Play");
        }
        ZGExcelLoader_DailyQuest.QuestPlay(DALILYQUEST_TYPE.LEVEL);
    }

    private void PowerUPEffect()
    {
        if (this._buffFontEffect_powerUP != null)
        {
            this._buffFontEffect_powerUP.SendMessage("Play");
        }
    }

    private void PowerDownEffect()
    {
        if (this._buffFontEffect_powerDown != null)
        {
            this._buffFontEffect_powerDown.SendMessage("Play");
        }
    }

    /// <summary>
    /// Finds the chest on the current block if none is cached. A real chest, or any chest for a
    /// NOT_MIMIC knight, is destroyed and pays three coins from a new coin prefab. Any other chest
    /// is hit and bounces the knight back.
    /// </summary>
    private void ActionChest(float lerpFactor)
    {
        if (this._currentChest == null)
        {
            this._currentChest = ZGBlockManager._currentBlock._chestTRS.GetComponent<ZGChest>();
            if (this._currentChest == null)
            {
                return;
            }
        }
        if (this._playerData.SKILL == KNIGHT_SKILL.NOT_MIMIC)
        {
            this._currentChest._isChest = true;
        }
        if (this._currentChest._isChest)
        {
            ZGSoundMgr.PlaySound("open_chest");
            this._thisTRS.position = Vector3.Lerp(this._thisTRS.position, this._endPos, lerpFactor);
            UnityEngine.Object.Destroy(this._currentChest.gameObject);
            this._currentChest = null;
            Transform prefab = ZGDataContainer.GetPrefab("Coin");
            if (prefab != null)
            {
                this._currentCoin = UnityEngine.Object.Instantiate<Transform>(prefab).GetComponent<ZGCoin>();
                this.ActionCoin(3);
                ZGExcelLoader_DailyQuest.QuestPlay(DALILYQUEST_TYPE.CHEST);
            }
        }
        else
        {
            this._currentChest.Hit();
            this._endPos = ZGBlockManager.BeforeMove(this, this._isLeft);
            this._thisTRS.position = Vector3.Lerp(this._thisTRS.position, this._endPos, lerpFactor);
        }
    }

    /// <summary>
    /// Uses the coin cached by ActionChest if there is one, otherwise the current block's coin. It
    /// adds takeCnt coins, or double that under the coin double buff, and clears the cache.
    /// </summary>
    public void ActionCoin(int takeCnt)
    {
        if (this._currentCoin == null)
        {
            this._currentCoin = ZGBlockManager._currentBlock._coinTRS.GetComponent<ZGCoin>();
            if (this._currentCoin == null)
            {
                return;
            }
        }
        if (ZGPlayerData._isCoinDoubleBuff)
        {
            this._currentCoin.Take(this._thisTRS, Vector3.up * this._playerData.LEVELUP_Y_OFFSET, takeCnt * 2);
        }
        else
        {
            this._currentCoin.Take(this._thisTRS, Vector3.up * this._playerData.LEVELUP_Y_OFFSET, takeCnt);
        }
        this._currentCoin = null;
        this._coin += takeCnt;
        if (ZGPlayerData._isCoinDoubleBuff)
        {
            this._coin += takeCnt;
        }
        // Past 980 coins in a run, knight K007 is unlocked once, if its season has been reached.
        // The flag saved in EncryptedPlayerPrefs stops it from being granted again.
        if (this._coin > 980)
        {
            int granted = EncryptedPlayerPrefs.GetInt("COIN_TAKE_980", 0);
            if (granted <= 0)
            {
                ZGExcelData_Knight knightData = ZGDataContainer.GetKnightData("K007");
                if (knightData != null && knightData.SEASON <= ZGWWW.Season)
                {
                    ZGPlayerData.TakeHideCharacter("K007");
                    EncryptedPlayerPrefs.SetInt("COIN_TAKE_980", 1);
                }
            }
        }
        ZGPlayerInfoUi.Refresh();
        ZGExcelLoader_DailyQuest.QuestPlay(DALILYQUEST_TYPE.TAKE_COIN, takeCnt);
    }

    /// <summary>
    /// True when any bit of the given flag is set in the static player's shop buff mask.
    /// </summary>
    public bool IsInShopBuff(SHOP_BUFF buff)
    {
        return (ZGPlayer.player._shopBuff & (int)buff) != 0;
    }

    /// <summary>
    /// Locks input while the transformer change plays. A call with false only unlocks input.
    /// </summary>
    public void OnPlayTransformer(bool isStart)
    {
        ZGPlayer.KEY_LOCK = isStart;
        if (isStart)
        {
            this._isPlayTransformerChange = true;
            this._animator.SetInteger("Change", 100);
        }
    }

    /// <summary>
    /// Animates the first empty heart, at index HEART_COUNT, and adds it when it is full.
    /// HEART_COUNT must be below the number of heart sprites.
    /// </summary>
    public void RecoveryHP()
    {
        UISprite sprite = ZGUIManager._instance._heartUI._heart[ZGPlayer.player.HEART_COUNT];
        base.StartCoroutine(this.UpdateRecoveryHP(sprite));
    }

    /// <summary>
    /// Fill speeds up: each step adds the elapsed time plus an accumulator that is capped at 0.02.
    /// For example, at 0.016 seconds per frame, the steps are 0.016, then 0.032, then 0.036 from
    /// then on.
    /// </summary>
    private IEnumerator UpdateRecoveryHP(UISprite sprite)
    {
        float acc = 0f;
        while (sprite.fillAmount < 1f)
        {
            sprite.fillAmount += acc + Time.deltaTime;
            acc = Mathf.Min(0.02f, acc + Time.deltaTime);
            yield return new WaitForSeconds(Time.deltaTime);
        }
        sprite.fillAmount = 1f;
        ZGPlayer.player.HEART_COUNT++;
        yield break;
    }
}
