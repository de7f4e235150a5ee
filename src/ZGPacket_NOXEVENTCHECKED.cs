/*
 * Sends _rank as event_rank. The caller sets _rank before sending, and it defaults to 0.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class ZGPacket_NOXEVENTCHECKED : ZGPacket
{
	public int _rank = 0;
    public ZGPacket_NOXEVENTCHECKED()
    {
        
    }
    
    protected override void SetField( JSONObject json )
    {
		json.Add( "event_rank", _rank );
    }
}
