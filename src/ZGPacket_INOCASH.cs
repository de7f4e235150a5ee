/*
 * Sends the player's current z position, truncated to an int, as the score.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class ZGPacket_INOCASH : ZGPacket
{
    public ZGPacket_INOCASH()
    {
        
    }

    protected override void SetField(JSONObject json)
    {
		int distance = (int)ZGPlayer.player.cachedTransform.position.z ;
        json.Add("score", distance);
    }

}
