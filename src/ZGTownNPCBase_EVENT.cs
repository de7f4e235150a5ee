/*
 * Shows the NPC's talk line with a callback that opens the coupon panel when the fb setting is ON.
 */
using UnityEngine;

public class ZGTownNPCBase_EVENT : ZGTownNPCBase
{
    public override void Action()
    {
        ZGUIManager._instance._talkUI.OnTalkUI(NPC.transform, ZGLocalize.NPCTalk(NPC.NPC_ID), NPC._talkYOffset, OpenPopup);
    }

    void OpenPopup()
    {
        if (ZGDBInfoDataClass.GetData("fb").ToUpper().Equals("ON"))
            ZGUIManager._instance._couponUIObj.SetActive(true);
    }
}
