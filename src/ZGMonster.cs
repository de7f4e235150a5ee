/*
 * Runs one monster from setup to death. SetZGStatus loads its animator controller and stats, and
 * for attacker types starts a repeating attack loop. Hit applies the player's skill and buff rules
 * to the incoming damage and passes the result to the HP gauge. Die pays out coins, stage
 * progress, hidden-character rewards and quest counts. LateUpdate turns the sprite every frame: it
 * flips idly until the first hit, then tracks the player. Animation events reach ChangeAnimation
 * from a child object, and the ZGPlayer.player singleton supplies skills, buffs and coin handling
 * throughout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZGMonster : ZGCharacter
{
    /// <summary>
    /// Stats for this instance. SetZGStatus fills it, and Hit, Die and the attack loop read HP,
    /// TYPE, CODE, COIN and INTERVAL_SEC from it.
    /// </summary>
    public ZGExcelData_Monster _monsterData = new ZGExcelData_Monster();

    public Animator _animator;
    [HideInInspector]
    public Transform _thisTRS;

    /// <summary>
    /// Seconds left until an idle non-boss monster flips its facing. Awake and each flip redraw it
    /// between 1 and 3 seconds, so monsters turn at different moments.
    /// </summary>
    private float _doridoriTimeSec = 1.0f;
    /// <summary>
    /// Set by the first Hit and never cleared in this class, so from then on LateUpdate keeps the
    /// monster facing the player.
    /// </summary>
    private bool _isAttack = false;
    /// <summary>
    /// Set by Die so that later Hit calls return early.
    /// </summary>
    private bool _isDie = false;

    public ZGMonsterHpGauge _gauge;

    /// <summary>
    /// The attack loop only checks this for null; no arrow spawns until SetAttactkerTarget has
    /// given it a block.
    /// </summary>
    private ZGBlock _attackerTargetBlock;

    void Awake()
    {
        _thisTRS = transform;
        _doridoriTimeSec = Random.Range(1.0f, 3.0f);

        // Registers with ZGMonsterHPManager. Hit needs _gauge to be set, either by this call or in
        // the Inspector.
        ZGMonsterHPManager.GetGauge(this);
    }

    public virtual void SetZGStatus(ZGExcelData_Monster monsterData)
    {
        string ctrlName = ZGLog.Msg("CTRL_", monsterData.NAME);
        // The controller is looked up by a name built from a CTRL_ prefix and the monster NAME.
        _animator.runtimeAnimatorController = ZGDataContainer.GetRuntimeAnimatorController(ctrlName);

        monsterData.Copy(_monsterData);

        // Only the four attacker types start the repeating attack coroutine, which ends when the
        // object is destroyed.
        if (_monsterData.TYPE == OBJECT_TYPE.ATTACKER_ARROW
        || _monsterData.TYPE == OBJECT_TYPE.ATTACKER_ICE
        || _monsterData.TYPE == OBJECT_TYPE.ATTACKER_HIDE
        || _monsterData.TYPE == OBJECT_TYPE.ATTACKER_REVERSE)
        {
            StartCoroutine(ATTACKER());
        }
    }

    public void SetAttactkerTarget(ZGBlock target)
    {
        _attackerTargetBlock = target;
    }

    public virtual void Hit(int damage)
    {
        // Hits after death are ignored, which also keeps Die from running a second time.
        if (_isDie)
        {
            return;
        }

        bool isCritical = false;

        ZGPlayer.player.DrawHItEffect(_thisTRS);
        ZGSoundMgr.PlaySound("attack");

        _isAttack = true;

        // INCREASE is a percent chance. Random.Range(0, 100) yields 0 to 99, so INCREASE 25
        // doubles damage in 25 of 100 rolls; for example, 40 becomes 80 and is flagged critical.
        if (ZGPlayer.player._playerData.SKILL == KNIGHT_SKILL.CRITICAL)
        {
            if (Random.Range(0, 100) < ZGPlayer.player._playerData.INCREASE)
            {
                damage *= 2;
                isCritical = true;
            }
        }
        else if (ZGPlayer.player._playerData.SKILL == KNIGHT_SKILL.BOSS_ONEKILL)
        {
            if (_monsterData.TYPE == OBJECT_TYPE.BOSS)
            {
                // The full HP as damage: one hit kills the boss.
                damage = _monsterData.HP;
            }
        }

        // A damage value of exactly 9999 is replaced by a third of the current HP, never below 1.
        // HP 10 gives 3, and HP 2 gives 1.
        if (damage == 9999)
        {
            damage = Mathf.Max(1, _monsterData.HP / 3);
        }

        // With the one-punch buff (slot 1) or in auto play the hit is lethal: damage is set to the
        // full remaining HP. Otherwise the damage number is shown and the computed value used.
        if(ZGPlayer.player._buffData[1].BUFF == PLAYER_BUFF.ONEPUNCH || ZGPlayer.player._isAuto == true)
        {
            damage = _monsterData.HP;
        }
        else
        {
            ZGPlayerDamage.OnDamage(ZGPlayer.player.cachedTransform, damage, isCritical);
        }

        // The gauge receives the final damage. Die runs only if _monsterData.HP is at or below
        // zero by the next check, and nothing in this method lowers it directly.
        _gauge.UpdateHP(damage);

        _animator.SetInteger("Change", (int)ANIMATION_TYPE.DAMAGE);

        // Enlarged for the damage pose; ChangeAnimation restores scale 1 when the IDLE state
        // arrives.
        transform.localScale = Vector3.one * 1.3f;

        if (_monsterData.HP <= 0)
        {
            Die();
        }
    }

    protected virtual void Die()
    {
        // Marked dead first. Destroy only takes effect at the end of the frame, so the rest of
        // this method still runs with this object's data.
        _isDie = true;
        PlaySound_DIE();

        Destroy(gameObject);

        ZGPlayer.player.Expup();

        if (_monsterData.TYPE == OBJECT_TYPE.BOSS)
        {
            //트랙킹 지표
            if (string.IsNullOrEmpty(PlayerPrefs.GetString(_monsterData.CODE)))
            {
                // The analytics event is sent once per boss code, because the PlayerPrefs flag set
                // after it blocks any later send.
                Dictionary<string, string> eventValues = new Dictionary<string, string>();
                eventValues.Add("af_quantity", "1");
                AppsFlyer.trackRichEvent("Killed " + _monsterData.CODE, eventValues);
                PlayerPrefs.SetString(_monsterData.CODE, "Y");
            }

            ZGUIManager._instance._bossKillEffect.OnPlay();

            // Stage is raised before the music and map change, so both use the new stage.
            ZGGamePlay.Stage++;

            // In manual play, or once auto play has reached its target stage, the stage music
            // plays. While auto play is still below its target, the onepunch track plays instead.
            if (ZGPlayer.player._isAuto == false || ZGPlayer.player._autoStage <= ZGGamePlay.Stage)
            {
                ZGSoundMgr.ChangeBGMSound(ZGGamePlay.Get10StageOver(ZGGamePlay.Stage));
            }
            else
            {
                ZGSoundMgr.PlayBGMSound("onepunch");
            }

            ZGBackGroundMap.ChangeMap(ZGGamePlay.Stage);

            Transform coin = ZGDataContainer.GetPrefab("Coin");
            if (coin != null)
            {
                Transform item = GameObject.Instantiate<Transform>(coin);

                ZGPlayer.player._currentCoin = item.GetComponent<ZGCoin>();

                // Boss coins scale with the knight skill: COIN 50 gives 100 with BOSS_COIN_DOUBLE
                // and 150 with BOSS_COIN_X_3.
                int coinCount = _monsterData.COIN;

                if (ZGPlayer.player._playerData.SKILL == KNIGHT_SKILL.BOSS_COIN_DOUBLE)
                {
                    coinCount *= 2;
                }
                else if (ZGPlayer.player._playerData.SKILL == KNIGHT_SKILL.BOSS_COIN_X_3)
                {
                    coinCount *= 3;
                }

                ZGPlayer.player.ActionCoin(coinCount);
            }
            // Boss achievements are skipped in HITMODE and when no handler is registered. Each of
            // the four codes maps to one achievement, reported with the value 100.
            if (ZGGamePlay.GameMode != GAME_MODE.HITMODE)
            {
                if (FuncManager.OnAchivement != null)
                {
                    if (_monsterData.CODE.Equals("M005"))
                    {
                        FuncManager.OnAchivement.Invoke(enumGoogleAchivement.ach_Slime, 100);
                    }
                    else if (_monsterData.CODE.Equals("M025"))
                    {
                        FuncManager.OnAchivement.Invoke(enumGoogleAchivement.ach_Orc, 100);
                    }
                    else if (_monsterData.CODE.Equals("M035"))
                    {
                        FuncManager.OnAchivement.Invoke(enumGoogleAchivement.ach_Dknight, 100);
                    }
                    else if (_monsterData.CODE.Equals("M050"))
                    {
                        FuncManager.OnAchivement.Invoke(enumGoogleAchivement.ach_Mino, 100);
                    }
                }
            }
        }
        else if (_monsterData.COIN > 0 && Random.Range(0, 100) < 30)
        {
            //코인!
            Transform coin = ZGDataContainer.GetPrefab("Coin");
            // Reached on 30 of the 100 possible rolls, and only for ordinary monsters that carry
            // coins.
            if (coin != null)
            {
                Transform item = GameObject.Instantiate<Transform>(coin);

                ZGPlayer.player._currentCoin = item.GetComponent<ZGCoin>();

                ZGPlayer.player.ActionCoin(_monsterData.COIN);
            }
        }

        if (ZGGamePlay.GameMode == GAME_MODE.HITMODE)
        {
            // The encrypted flag makes the K043 reward a one-time grant. It applies only when
            // K043's SEASON is not above ZGWWW.Season; if that check fails, the flag stays unset
            // and a later kill can try again.
            if (EncryptedPlayerPrefs.GetInt ("SCARECROW_CHECK", 0) <= 0)
            {
                //허수아비는 최초 한번만 등장
                if(_monsterData.CODE.Equals("M025"))
                {
                    ZGExcelData_Knight knightData = ZGDataContainer.GetKnightData("K043");
                    if(knightData != null && knightData.SEASON <= ZGWWW.Season)
                    {
                        EncryptedPlayerPrefs.SetInt ("SCARECROW_CHECK", 1);
                        ZGPlayerData.TakeHideCharacter("K043");
                    }
                }
            }
        }
        else
        {
            //미노투스 보상
            if (ZGPlayerData.IsinCharacter("K055") == false && _monsterData.CODE.Equals("M050"))
            {
                ZGExcelData_Knight knightData = ZGDataContainer.GetKnightData("K055");
                if (knightData != null && knightData.SEASON <= ZGWWW.Season)
                {
                    ZGPlayerData.TakeHideCharacter("K055");
                }
            }
            //쿡 데스나이트 보상
            else if (ZGPlayerData.IsinCharacter("K062") == false && _monsterData.CODE.Equals("M035") && ZGPlayer.player._playerData.CODE.Equals("K029"))
            {
                // K062 needs an M035 kill while the player's own knight is K029, and it must not
                // be owned yet.
                ZGExcelData_Knight knightData = ZGDataContainer.GetKnightData("K062");
                if (knightData != null && knightData.SEASON <= ZGWWW.Season)
                {
                    ZGPlayerData.TakeHideCharacter("K062");
                }
            }
        }

        // In HITMODE every kill pays coins with no drop roll, doubled by HIT_COIN_DOUBLE. A kill
        // can also add timer seconds, and killing M100 clears the timer.
        if (ZGGamePlay.GameMode == GAME_MODE.HITMODE)
        {
            Transform coin = ZGDataContainer.GetPrefab("Coin");
            Transform item = GameObject.Instantiate<Transform>(coin);
            ZGPlayer.player._currentCoin = item.GetComponent<ZGCoin>();

            int coinCount = _monsterData.COIN;

            if (ZGPlayer.player._playerData.SKILL == KNIGHT_SKILL.HIT_COIN_DOUBLE)
            {
                coinCount *= 2;
            }

            ZGPlayer.player.ActionCoin(coinCount);

            #region 시간 부여
            if (_monsterData.INTERVAL_SEC > 0f)
            {
                ZGHitModTimerUI.AddTime(_monsterData.INTERVAL_SEC);
            }
            #endregion

            #region 스테이지 넘겼음
            if (ZGGamePlay.GameMode == GAME_MODE.HITMODE)
            {
                if (_monsterData.CODE.Equals("M100") == true)
                {
                    ZGHitModTimerUI.Clear();
                }
            }
            #endregion
        }
        else
        {
            // Only the first KILL achievement whose TARGET_ID matches this monster's CODE has its
            // count raised, because the loop breaks there.
            ZGExcelData_Achivement[] achivemenList = ZGDataContainer.GetAchivementsList();
            for (int i = 0; i < achivemenList.Length; ++i)
            {
                if (achivemenList[i].TYPE == ACHIVEMENT_TYPE.KILL)
                {
                    if (achivemenList[i].TARGET_ID.Equals(_monsterData.CODE))
                    {
                        ZGPlayerData.AddQuestCnt(achivemenList[i]);
                        break;
                    }
                }
            }
        }

        // Every death counts toward daily kill quests, in any mode.
        ZGExcelLoader_DailyQuest.QuestPlay(DALILYQUEST_TYPE.KILL, this);
    }

    public virtual void ChangeAnimation(int STATE_TYPE)
    {
        // Stores the state, then sets the scale: 1 for IDLE, 1.3 for DAMAGE, unchanged for any
        // other state. Animation events reach this method through ZGMonsterAnimation.SetState's
        // SendMessage.
        _STATE_TYPE = (ANIMATION_TYPE)STATE_TYPE;

        if (_STATE_TYPE == ANIMATION_TYPE.IDLE)
        {
            transform.localScale = Vector3.one;
        }
        else if (_STATE_TYPE == ANIMATION_TYPE.DAMAGE)
        {
            transform.localScale = Vector3.one * 1.3f;
        }

        _animator.SetInteger("Change", STATE_TYPE);
    }

    void LateUpdate()
    {
        if (_isAttack)
        {
            // After the first hit, the sprite faces left whenever the player's x is larger than
            // the monster's.
            _isLeft = ZGPlayer.player.cachedTransform.position.x > _thisTRS.position.x ? true : false;
        }
        else if (_monsterData.TYPE != OBJECT_TYPE.BOSS)
        {
            // Idle non-boss monsters flip once the countdown drops below zero; bosses keep their
            // facing until hit.
            _doridoriTimeSec -= Time.deltaTime;

            if (_doridoriTimeSec < 0.0f)
            {
                _doridoriTimeSec = Random.Range(1.0f, 3.0f);
                _isLeft = !_isLeft;
            }
        }

        _spriteRender.transform.localRotation = _isLeft == true ? ZGCharacter.Left : ZGCharacter.RIght;
    }

    public override void PlaySound_DAMAGE()
    {
        string ObjName = _monsterData.DIVSION.ToLower();
        // The sound name joins the lowercased DIVSION with a _damage suffix through ZGLog.Msg.
        string SoundName = ZGLog.Msg(ObjName, "_damage");
        ZGSoundMgr.PlaySound(SoundName);
    }

    public override void PlaySound_DIE()
    {
        string ObjName = _monsterData.DIVSION.ToLower();
        string SoundName = ZGLog.Msg(ObjName, "_death");
        ZGSoundMgr.PlaySound(SoundName);
    }

    IEnumerator ATTACKER()
    {
        string attackPrefab = string.Empty;

        // Only ATTACKER_ARROW names a prefab; the other attacker types set no name.
        switch (_monsterData.TYPE)
        {
            case OBJECT_TYPE.ATTACKER_ARROW: attackPrefab = "Arrow"; break;
            case OBJECT_TYPE.ATTACKER_ICE: break;
            case OBJECT_TYPE.ATTACKER_HIDE: break;
            case OBJECT_TYPE.ATTACKER_REVERSE: break;
        }
        // A random first delay between 0 and INTERVAL_SEC, then a fixed INTERVAL_SEC between
        // checks, so attackers don't fire in step.
        yield return new WaitForSeconds(Random.Range(0, _monsterData.INTERVAL_SEC));

        while (true)
        {
            // Fires only when the player is in range, a prefab is found and a target block is set.
            // The arrow is placed at the monster's position.
            if (AttackerDistanceCheck() == true)
            {
                Transform prefabTRS = ZGDataContainer.GetPrefab(attackPrefab);
                if (prefabTRS != null && _attackerTargetBlock != null)
                {
                    Transform item = GameObject.Instantiate<Transform>(prefabTRS);
                    if (item != null)
                    {
                        item.position = _thisTRS.position;
                    }
                }
            }

            yield return new WaitForSeconds(_monsterData.INTERVAL_SEC);
        }
    }

    bool AttackerDistanceCheck()
    {
        // True only when the monster is ahead of the player in z by more than 0 and less than 5.
        // Monster z 12 and player z 9 give 3, so true; with player z 13 the result is -1, so
        // false.
        float distance = _thisTRS.position.z - ZGPlayer.player.cachedTransform.position.z;
        if (distance < 5.0f && distance > 0)
        {
            return true;
        }

        return false;
    }
}
