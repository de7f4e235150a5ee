/*
 * Reports an error code and text to the server. Both fields are set by the caller before sending
 * and default to empty strings.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class ZGPacket_SetErrorLog : ZGPacket
{
    public string errorCODE = string.Empty;
    public string errorTEXT = string.Empty;

    public ZGPacket_SetErrorLog()
    {
    }
    

    protected override void SetField( JSONObject json )
    {
        json.Add("error_id", errorCODE);
        json.Add("error_text", errorTEXT);
    }
}
