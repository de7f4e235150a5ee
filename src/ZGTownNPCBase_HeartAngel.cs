/*
 * Interacting with this NPC opens the heart shop panel.
 */
using UnityEngine;

public class ZGTownNPCBase_HeartAngel : ZGTownNPCBase
{
    public override void Action()
    {
        ZGUIManager._instance._heartShopUI.OnOpen();
    }
}
