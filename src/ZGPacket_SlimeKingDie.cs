/*
 * Packet with no fields or response handling of its own.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class ZGPacket_SlimeKingDie : ZGPacket
{
    public ZGPacket_SlimeKingDie()
    {
		
    }
}
