/*
 * Saves player data locally while the request is being built, then adds no fields. The response's
 * free_coin_time and coin values replace the player's stored free-coin time and coin count.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class ZGPacket_TakeTimeCoin : ZGPacket
{
    public ZGPacket_TakeTimeCoin()
    {
        
    }
    
    protected override void SetField( JSONObject json )
    {
        ZGPlayerData.LocalSave();
    }
    
    protected override void Complete( JSONObject json )
    {
        ZGPlayerData._freeTimeCoin	= json.GetString( "free_coin_time" );
        ZGPlayerData._coin		= (int)json.GetNumber( "coin" );
    }
}
