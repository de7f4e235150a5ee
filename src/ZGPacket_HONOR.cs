/*
 * Reuses ZGPacket_GetRank's response parsing unchanged; its Complete only calls the base.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class ZGPacket_HONOR : ZGPacket_GetRank
{
	
    public ZGPacket_HONOR()
    {
    }
    protected override void Complete( JSONObject json )
    {
		base.Complete(json);
    }

}
