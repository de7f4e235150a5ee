/*
 * Packet with no overrides. Its static flag is set by ZGPacket_GetHitModeData from the response's
 * Facebook field.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class ZGPacket_FACEBOOK_COIN : ZGPacket
{
	
    public ZGPacket_FACEBOOK_COIN()
    {
		
    }
	public static bool FACE_BOOK_SEET_KNIGHT = false;
}
