/*
 * Interacting shows this NPC's localized talk line, with no callback.
 */
using UnityEngine;

public class ZGTownNPCBase_MANAGER : ZGTownNPCBase
{
    public override void Action()
    {
        ZGUIManager._instance._talkUI.OnTalkUI(NPC.transform, ZGLocalize.NPCTalk(NPC.NPC_ID), NPC._talkYOffset);
    }
}
