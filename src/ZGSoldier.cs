/*
 * Soldier monster. On Awake it joins ZGBlockManager's soldier list, and one frame after Start it
 * plays the animation given to SetSoldierAni, unless SleepSoldier has already put it to sleep. The
 * first damage sound after sleeping wakes it with a talk bubble and a daily-quest talk credit.
 * Each death updates kill counters in encrypted prefs, and these counters can unlock hidden
 * characters.
 */
using System.Collections;
using Boomlagoon.JSON;
using UnityEngine;

public class ZGSoldier : ZGMonster
{
    private int _initAniType;

    private bool _isCross = false;

    public bool _isSleep = false;

    /// <summary>
    /// Shared by all soldiers and held only in memory, not saved to prefs.
    /// </summary>
    private static int _zombieDieCount = 0;

    private void Awake()
    {
        _thisTRS = transform;

        ZGMonsterHPManager.GetGauge(this);
        ZGBlockManager._soliderList.Add(this);
    }

    private IEnumerator Start()
    {
        yield return null;

        if (_isSleep == false)
        {
            // A soldier put to sleep before this point keeps its sleep animation instead of the
            // initial one.
            _animator.SetInteger("Change", _initAniType);
        }

        ZGBlock block = _thisTRS.parent.GetComponent<ZGBlock>();
        if(block != null)
        {
            _spriteRender.transform.localRotation = (block._chestDirection == DIRECTION_TYPE.RIGHT) ? ZGCharacter.Left : ZGCharacter.RIght;
        }
    }

    public void SetSoldierAni(int val)
    {
        _initAniType = val;
        // Any nonzero initial animation marks the soldier as crossing.
        if(val != 0)
            _isCross = true;
    }

    private void LateUpdate()
    {
        if(_isCross)
        {
            float playerZ = ZGPlayer.player.cachedTransform.position.z;
            // Crossing ends once the player's z reaches 2 units short of the soldier, e.g. a
            // soldier at z 10 and a player at z 8.
            float monsterZ = _thisTRS.position.z - 2.0f;

            if(playerZ >= monsterZ)
            {
                _isCross = false;
            }
        }
    }

    public override void PlaySound_DAMAGE()
    {
        ZGSoundMgr.PlaySound("Soldier");

        // _isSleep is cleared below, so only the first damage after sleeping gives the talk and
        // the quest credit.
        if (_isSleep == true)
        {
            ZGUIManager._instance._talkUI.OnTalkUI(_thisTRS, ZGLocalize.NPCTalk("N006", tagDaliyQuestTalk.TALK_TYPE.QTARGET), 1);

            ZGExcelLoader_DailyQuest.QuestPlay(DALILYQUEST_TYPE.TALK, "Solidier");

            _isSleep = false;
        }
    }

    public override void PlaySound_DIE()
    {
    }

    protected override void Die()
    {
        base.Die();

        int soldierCount = EncryptedPlayerPrefs.GetInt("SOLDIER_CNT_1", 0);
        // The first counted kill sets the flag to 1, so this unlock runs only once.
        if (soldierCount <= 0)
        {
            ZGExcelData_Knight data = ZGDataContainer.GetKnightData("K036");
            if (data != null && data.SEASON <= ZGWWW.Season)
            {
                EncryptedPlayerPrefs.SetInt("SOLDIER_CNT_1", 1);

                ZGPlayerData.TakeHideCharacter("K036");
            }
        }

        soldierCount = EncryptedPlayerPrefs.GetInt("SOLDIER_CNT_10", 0);
        // Below 10, the count rises only when K010's data exists and its season is reached. From
        // 10 on, it rises and TakeHideCharacter runs on every kill. Example: a count of 9 becomes
        // 10 with no unlock; the next kill takes 10 to 11 and unlocks.
        if (soldierCount < 10)
        {
            ZGExcelData_Knight data = ZGDataContainer.GetKnightData("K010");
            if (data != null && data.SEASON <= ZGWWW.Season)
            {
                EncryptedPlayerPrefs.SetInt("SOLDIER_CNT_10", soldierCount + 1);
            }
        }
        else
        {
            EncryptedPlayerPrefs.SetInt("SOLDIER_CNT_10", soldierCount + 1);

            ZGPlayerData.TakeHideCharacter("K010");
        }

        if (!ZGPlayerData.IsinCharacter("K058"))
        {
            string[] zombieChar = { "K052" };
            for (int i = 0; i < zombieChar.Length; i++)
            {
                if (ZGPlayer.player._playerData.CODE.Equals(zombieChar[i]))
                {
                    ZGExcelData_Knight data = ZGDataContainer.GetKnightData("K058");
                    if (data != null && data.SEASON <= ZGWWW.Season)
                    {
                        _zombieDieCount++;

                        // The unlock happens when the shared count goes from 5 to 6, i.e. on the
                        // sixth such kill since startup.
                        if (_zombieDieCount > 5)
                        {
                            ZGPlayerData.TakeHideCharacter("K058");
                        }
                    }
                }
            }
        }
    }

    public void SleepSoldier()
    {
        _animator.SetInteger("Change", 100);
        _isSleep = true;
    }

}
