/*
 * Sends _hitCount as hitCount. The response goes through ZGPacket_GetHitModeData.SetHitModeTime,
 * which updates the timer and opens the scarecrow UI.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class ZGPacket_SetHitModeData : ZGPacket
{
	public int 	_hitCount	= 0;
    public ZGPacket_SetHitModeData()
    {
		
    }
    protected override void SetField(JSONObject json)
    {
		json.Add("hitCount", _hitCount);
    }
    protected override void Complete(JSONObject json)
    {
		ZGPacket_GetHitModeData.SetHitModeTime( json );
    }
}
