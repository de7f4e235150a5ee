using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// 랭킹 요청 (전체 / 주간). ZGPacket_GetRank sends no field of its own, so this one tells the
/// server which ranking to answer with: RANK_TYPE "TOTAL" for all-time bests, "WEEK" for this
/// week's. The reply is read by ZGPacket_GetRank.Complete.
/// </summary>
public class ZGPacket_GetRankType : ZGPacket_GetRank
{
    public RANK_TYPE _rankType = RANK_TYPE.TOTAL_RANK;

    public ZGPacket_GetRankType()
    {
    }

    protected override void SetField( JSONObject json )
    {
        base.SetField( json );
        json.Add( "RANK_TYPE", _rankType == RANK_TYPE.TOTAL_RANK ? "TOTAL" : "WEEK" );
    }
}
