/*
 * Packet whose overrides simply defer to the base class. Its static EventPlay flag is not read or
 * written in this class.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class ZGPacket_EVENT_2 : ZGPacket
{
	public static bool EventPlay = false;
    public ZGPacket_EVENT_2()
    {
        
    }
	
	protected override void Complete( JSONObject json )
	{
		base.Complete (json);
	}

	protected override void SetField( JSONObject json )
	{
		base.SetField(json);
	}
}
