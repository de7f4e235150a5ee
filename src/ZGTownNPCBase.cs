/*
 * Behaviour for each town NPC type. ZGTownNPC calls Init to bind a handler to an NPC, and calls
 * Action when that NPC is hit. Base Init stores the NPC and links its name label. Subclasses add
 * setup such as guide-arrow registration, blink coroutines or the gift-coin label. Most Actions
 * open a talk bubble whose callback opens a menu. The present handler also waits for server coin
 * data and claims the timed free coin through ZGWWW.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;

/// <summary>
/// Town에 배치된 NPC 몬스터들
/// </summary>
public abstract class ZGTownNPCBase
{
    /// <summary>
    /// Set by Init; Action and the coroutines act on whichever NPC was bound last.
    /// </summary>
    protected ZGTownNPC NPC;

    public abstract void Action();

    #region Init

    public virtual void Init(ZGTownNPC npc)
    {
        NPC = npc;
        NPC._npcNameUI = ZGUIManager._instance._npcNameMgr.GetUI(NPC);
        // GetUI may return null; in that case the NPC has no name label.
        if (NPC._npcNameUI != null)
        {
            NPC._npcNameUI.TRAGET_NPC = NPC._thisTRS;
        }
    }

    #endregion
}

public class ZGTownNPCBase_WARP : ZGTownNPCBase
{
    public override void Init(ZGTownNPC npc)
    {
        base.Init(npc);
        ZGAutoArrowScript.SetWarp(npc.transform);
    }

    public override void Action()
    {
        ZGAutoArrowScript.Next(NPC._thisTRS);

        // 워프에 도착 - Castle1 블럭으로
        Transform townTRS = ZGBlockManager._instance._townTRS;

        // The scan runs over every child without stopping, so with several blocks named Castle1
        // the last one wins; with none, nothing moves.
        for (int i = 0; i < townTRS.childCount; i++)
        {
            Transform child = townTRS.GetChild(i);
            if (child != null && child.name.Equals("Castle1"))
            {
                // The current and previous block both become the castle block, and the player is
                // placed at its position.
                ZGBlockManager._beforeBlock = ZGBlockManager._currentBlock = child.GetComponent<ZGBlock>();
                ZGPlayer.player.cachedTransform.position = child.position;
            }
        }
    }
}

public class ZGTownNPCBase_TIP : ZGTownNPCBase
{
    public override void Init(ZGTownNPC npc)
    {
        base.Init(npc);
        ZGAutoArrowScript.SetTip(npc.transform);
    }

    public override void Action()
    {
        ZGUIManager._instance._talkUI.OnTalkUI(NPC.transform, ZGLocalize.NPCTalk(NPC.NPC_ID, tagDaliyQuestTalk.TALK_TYPE.TALK), NPC._talkYOffset);
        // The arrow moves to the next target right after the tip talk opens.
        ZGAutoArrowScript.Next(NPC._thisTRS);
    }
}

public class ZGTownNPCBase_RANK : ZGTownNPCBase
{
    public override void Init(ZGTownNPC npc)
    {
        base.Init(npc);
        NPC.StartCoroutine(Blink());
    }

    public override void Action()
    {
        // The rank menu opens only through the talk's callback.
        ZGUIManager._instance._talkUI.OnTalkUI(NPC.transform, ZGLocalize.NPCTalk(NPC.NPC_ID, tagDaliyQuestTalk.TALK_TYPE.TALK), NPC._talkYOffset, ZGUIManager._instance._rankProc.Open);
    }

    IEnumerator Blink()
    {
        // Endless loop: Change stays true for a random 1 to 3 seconds, then false for 0.1 seconds.
        // It runs on the NPC's MonoBehaviour, so it stops when that object is disabled or
        // destroyed.
        while (true)
        {
            NPC._animator.SetBool("Change", true);

            yield return new WaitForSeconds(Random.Range(1.0f, 3.0f));

            NPC._animator.SetBool("Change", false);
			yield return new WaitForSeconds(0.1f);
        }
    }
}

public class ZGTownNPCBase_UPGRADE_SHOP : ZGTownNPCBase
{
    public override void Init(ZGTownNPC npc)
    {
        base.Init(npc);
        NPC.StartCoroutine(Blink());
    }

    public override void Action()
    {
        ZGUIManager._instance._talkUI.OnTalkUI(NPC.transform, ZGLocalize.NPCTalk(NPC.NPC_ID, tagDaliyQuestTalk.TALK_TYPE.TALK), NPC._talkYOffset, OpenShop);
    }

    private void OpenShop()
    {
        // OPEN_TYPE must be set before Open so the change menu opens in its NPC mode.
        ZGUIManager._instance._changeProc.OPEN_TYPE = ZGMenuProc_Change.SHOP_OPEN_TYPE.NPC;
        ZGUIManager._instance._changeProc.Open();
    }

    IEnumerator Blink()
    {
        while (true)
        {
            NPC._animator.SetBool("Change", true);

            yield return new WaitForSeconds(Random.Range(1.0f, 3.0f));

            NPC._animator.SetBool("Change", false);
			yield return new WaitForSeconds(0.1f);
        }
    }
}

public class ZGTownNPCBase_ACHIVEMENT : ZGTownNPCBase
{
    public override void Action()
    {
        ZGUIManager._instance._talkUI.OnTalkUI(NPC.transform, ZGLocalize.NPCTalk(NPC.NPC_ID, tagDaliyQuestTalk.TALK_TYPE.TALK), NPC._talkYOffset, ZGUIManager._instance.Clk_Achivement);
    }
}

public class ZGTownNPCBase_PRESENT : ZGTownNPCBase
{
    public override void Init(ZGTownNPC npc)
    {
        base.Init(npc);

        ZGUIManager._instance._giftCoinNPCLabel._target = npc._thisTRS;
        ZGUIManager._instance._giftCoinNPCLabel._label.Set(string.Empty);

        // The animator flag shows whether a coin can be claimed right now.
        NPC._animator.SetBool("Change", ZGUIManager._instance.CheckGetCoin());
        NPC.StartCoroutine(NotServerChecked());
    }

    IEnumerator NotServerChecked()
    {
        // Polls once a second while the free-coin time still reads NOT_SERVER, then refreshes the
        // label and the flag.
        while (ZGPlayerData._freeTimeCoin.Equals("NOT_SERVER"))
        {
            yield return new WaitForSeconds(1.0f);
        }

        SetTime();
        NPC._animator.SetBool("Change", ZGUIManager._instance.CheckGetCoin());        
    }

    public override void Action()
    {
        SetTime();

        // The flag is cleared before claiming, so the NPC stops signalling an available coin.
        if (ZGUIManager._instance.CheckGetCoin())
        {
            NPC._animator.SetBool("Change", false);
           
            GetCoin();
        }
    }

    private void SetTime()
    {
        ZGUIManager._instance._rePlay.MakeDateTime();
        ZGUIManager._instance._giftCoinNPCLabel._label.Set(ZGUIManager._instance._rePlay.GetFreeCoinText);
    }

    private void TakeTimeCoinReceive(JSONObject json)
    {
        // Casting GetNumber to int drops any fraction; e.g. 30 yields the floating label "+30".
        int coin = (int)json.GetNumber("take_coin");

        CoinDraw(coin);
        SetTime();

        ZGPlayerInfoUi.Refresh();

        ZGExcelData_Achivement[] data = ZGDataContainer.GetAchivementsList();
        for (int i = 0; i < data.Length; i++)
        {
            if (data[i].TYPE == ACHIVEMENT_TYPE.COIN)
                ZGPlayerData.AddQuestCnt(data[i]);
        }

        Transform prefab = ZGDataContainer.GetPrefab("GiftCoin Action Label");
        if (prefab != null)
        {
            Transform effect = GameObject.Instantiate(prefab);
            if (effect != null)
            {
                // Parented to the UI camera at its origin; OnOpen then places the label using both
                // cameras and the NPC's transform.
                effect.parent = ZGUIManager._instance._uiCamera.transform;
                effect.localScale = Vector3.one;
                effect.localPosition = Vector3.zero;

                ZGGiftCoinLabelEffect component = effect.GetComponent<ZGGiftCoinLabelEffect>();
                if (component != null)
                    component.OnOpen(Camera.main, ZGUIManager._instance._uiCamera, string.Format("+{0}", coin), NPC._thisTRS);
            }
        }
    }

    public void GetCoin()
    {
        // Nothing is sent unless CheckedGetCoin allows a claim.
        if (ZGUIManager._instance._rePlay.CheckedGetCoin)
        {
            System.DateTime date = ZGWWW._serverNow;
            date = date.AddHours(2);
            date = date.AddMinutes(5);

            // Assigning with = replaces any earlier handler, so only TakeTimeCoinReceive gets this
            // reply.
            ZGWWW._takeTimeCoin._serverReceive = new ZGServerReceive(TakeTimeCoinReceive);
            ZGWWW.Connect(ZGWWW._takeTimeCoin);

            string title = ZGLocalize.Text("Freecoin");
            FuncManager.LocalPush(100, title, 2, 5);
        }
    }

    public void CoinDraw(int coin)
    {
    }

}

public class ZGTownNPCBase_GAMBLE : ZGTownNPCBase
{    
    public override void Action()
    {
        ZGUIManager._instance._talkUI.OnTalkUI(NPC.transform, ZGLocalize.NPCTalk(NPC.NPC_ID, tagDaliyQuestTalk.TALK_TYPE.TALK), NPC._talkYOffset, ZGUIManager._instance.Clk_Gamble);
    }
}
