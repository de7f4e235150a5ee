/*
 * Sends the static NOTICE_ID, which callers set before connecting. Complete only writes a debug
 * log.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class ZGPacket_SetNotify : ZGPacket
{
    public static string NOTICE_ID = string.Empty;

    public ZGPacket_SetNotify()
    {
    }


    protected override void SetField( JSONObject json )
    {
        json.Add("NOTICE_ID", NOTICE_ID);
    }

    protected override void Complete(JSONObject json)
    {
        Debug.Log("aa");
    }
}
