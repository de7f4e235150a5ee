/*
 * Request that sends the limited-edition index last read by ZGPacket_GetLimitedEdition. That index
 * is 0 if none was loaded or it was reset.
 */
using UnityEngine;
using Boomlagoon.JSON;
public class ZGPacket_BuyLimitedEdition : ZGPacket {
    public ZGPacket_BuyLimitedEdition() {
    }
    protected override void SetField( JSONObject json )
    {
        json.Add( "index", ZGPacket_GetLimitedEdition._index );
    }
}
