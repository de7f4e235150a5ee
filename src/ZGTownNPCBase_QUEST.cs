/*
 * Quest-giver NPC that shows a mark reflecting the daily quest state and responds to interaction
 * according to that state. Init starts an endless blink loop on the NPC's animator and sets the
 * state. Action acts on the value stored by the last StateRefresh, so that method has to run again
 * after the quest state changes. The start and complete states show a talk line whose callback
 * opens the quest popup, while an active quest opens the popup directly.
 */
using UnityEngine;
using System.Collections;

public class ZGTownNPCBase_QUEST : ZGTownNPCBase
{
    public enum QUEST_NPC_TYPE
    {
        QUEST_NONE, QUEST_INIT, QUEST_PLAY, QUEST_COMPLETE
    }

    Animator _markAnimator;
    QUEST_NPC_TYPE _questType;

    public override void Init(ZGTownNPC npc)
    {
        base.Init(npc);

        NPC.StartCoroutine(Blink());
        StateRefresh();
    }

    public void StateRefresh()
    {
        if (NPC == null) return;

        // The mark animator is taken from the first child of the NPC's animator object and hidden.
        // It is shown again only while a daily quest is in play.
        _markAnimator = NPC._animator.transform.GetChild(0).GetComponent<Animator>();
        if (_markAnimator != null)
        {
            _markAnimator.gameObject.SetActive(false);

            if (ZGExcelLoader_DailyQuest.IsPlayQuest)
            {
                _markAnimator.gameObject.SetActive(true);
                if (ZGExcelLoader_DailyQuest.IsPlayQuestComplete)
                {
                    _questType = QUEST_NPC_TYPE.QUEST_COMPLETE;
                    // Mark animator Complete values are 0 when the quest is complete, 1 when none
                    // has been accepted, and 2 while one is in progress.
                    _markAnimator.SetInteger("Complete", 0);
                }
                else
                {
                    if (string.IsNullOrEmpty(ZGExcelLoader_DailyQuest.AcceptCode))
                    {
                        _questType = QUEST_NPC_TYPE.QUEST_INIT;
                        _markAnimator.SetInteger("Complete", 1);
                    }
                    else
                    {
                        _questType = QUEST_NPC_TYPE.QUEST_PLAY;
                        _markAnimator.SetInteger("Complete", 2);
                    }
                }
            }
            else
            {
                _questType = QUEST_NPC_TYPE.QUEST_NONE;
            }
        }
    }

    public override void Action()
    {
        switch (_questType)
        {
            case QUEST_NPC_TYPE.QUEST_NONE:
                ZGUIManager._instance._talkUI.OnTalkUI(NPC.transform, ZGLocalize.NPCTalk(NPC.NPC_ID), NPC._talkYOffset);
                break;
            case QUEST_NPC_TYPE.QUEST_INIT:
                ZGUIManager._instance._talkUI.OnTalkUI(NPC.transform, ZGLocalize.NPCTalk(NPC.NPC_ID, tagDaliyQuestTalk.TALK_TYPE.QSTART), NPC._talkYOffset, OnQuestInitPopup);
                break;
            case QUEST_NPC_TYPE.QUEST_PLAY:
                OnQuestPlayPopup();
                break;
            case QUEST_NPC_TYPE.QUEST_COMPLETE:
                ZGUIManager._instance._talkUI.OnTalkUI(NPC.transform, ZGLocalize.NPCTalk(NPC.NPC_ID, tagDaliyQuestTalk.TALK_TYPE.QEND), NPC._talkYOffset, OnQuestCompletePopup);
                break;
        }
    }

    public void OnQuestInitPopup()
    {
        ZGUIManager._instance._questPopup.OnOpen(this, QUEST_NPC_TYPE.QUEST_INIT);
    }

    public void OnQuestPlayPopup()
    {
        ZGUIManager._instance._questPopup.OnOpen(this, QUEST_NPC_TYPE.QUEST_PLAY);
    }

    public void OnQuestCompletePopup()
    {
        ZGUIManager._instance._questPopup.OnOpen(this, QUEST_NPC_TYPE.QUEST_COMPLETE);
    }

    IEnumerator Blink()
    {
        while (true)
        {
            NPC._animator.SetBool("Change", true);
            // Holds Change true for a random 1 to 3 seconds, then false for 0.1 seconds, and
            // repeats until the NPC's coroutines stop.
            yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 3f));
            NPC._animator.SetBool("Change", false);
            yield return new WaitForSeconds(0.1f);
        }
    }
}
