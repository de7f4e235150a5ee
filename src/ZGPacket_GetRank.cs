/*
 * Parses a ranking response into ZGPlayerData._ranklist and ZGPlayerData._myRank. Each list entry
 * gets its position, or for GET_HONOR packets the server's WEEK value, as RANK. Medal counts are
 * read only for non-honor packets. The player's own rank is then derived by comparing their score
 * with the last listed entry. At or above that score, the player is treated as within the listed
 * top ranks. Below it, RANK becomes a percentile bucket from GetRankTopPercent.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class ZGPacket_GetRank : ZGPacket
{
    /// <summary>
    /// Ends up holding the last entry parsed from RANK, which is the lowest listed score the
    /// player's score is measured against.
    /// </summary>
    private ZGRankInfo _last50Rank = null;

    public ZGPacket_GetRank()
    {

    }

    protected override void Complete( JSONObject json )
    {
        JSONArray ranklist = json.GetArray( "RANK" );

        // Cleared before parsing, so a response without RANK leaves an empty list.
        ZGPlayerData._ranklist.Clear();
        _last50Rank = null;

        if( ranklist != null )
        {
            for( int i = 0; i < ranklist.Length; ++i )
            {
                JSONObject rankObj = ranklist[i].Obj;

                if( rankObj != null )
                {
                    ZGRankInfo rankInfo = new ZGRankInfo();
                    rankInfo.ID				= rankObj.GetString( "ID" );
                    rankInfo.NAME			= rankObj.GetString( "NAME" );
                    // For GET_HONOR, RANK holds the WEEK number rather than a list position, so
                    // the top-rank matching below compares week values.
                    rankInfo.RANK			= _packetType != SERVER_PACKET.GET_HONOR ?  i+1 : (int)rankObj.GetNumber( "WEEK" );
                    rankInfo.SCORE			= (int)rankObj.GetNumber( "SCORE" );
                    rankInfo.UPDATE_DAY		= rankObj.GetString( "UPDATE_DAY" );
                    string deviceStr		= rankObj.GetString( "DEVICE" );
                    // Only "I" and "A" map to a device. Anything else, including an empty string,
                    // becomes NONE.
                    if( deviceStr.Equals( "I" ) == true )
                    {
                        rankInfo.DEVICE = RANK_DEVICE_TYPE.IOS;
                    }
                    else if( deviceStr.Equals( "A" ) == true )
                    {
                        rankInfo.DEVICE = RANK_DEVICE_TYPE.ANDROID;
                    }
                    else
                    {
                        rankInfo.DEVICE = RANK_DEVICE_TYPE.NONE;
                    }
                    rankInfo.COUNTRY_CODE	= rankObj.GetString( "COUNTRY" );
                    rankInfo.KNIGHT			= rankObj.GetString( "KNIGHT" );

                    if(_packetType != SERVER_PACKET.GET_HONOR)
                    {
                        // Medal counts missing from the object keep the default values of a new
                        // ZGRankInfo.
                        if(rankObj.ContainsKey("GOLD_CNT") == true)
                            rankInfo._goldCnt = (int)rankObj.GetNumber("GOLD_CNT");

                        if(rankObj.ContainsKey("SILVER_CNT") == true)
                            rankInfo._silverCnt = (int)rankObj.GetNumber("SILVER_CNT");

                        if(rankObj.ContainsKey("BRONZE_CNT") == true)
                            rankInfo._bronzeCnt = (int)rankObj.GetNumber("BRONZE_CNT");
                    }

                    ZGPlayerData._ranklist.Add( rankInfo );

                    _last50Rank = rankInfo;
                }
            }
        }

        JSONObject myRank = json.GetObject( "MY_RANK" );
        if( myRank != null )
        {
            ZGPlayerData._myRank.ID					= myRank.GetString( "ID" );
            ZGPlayerData._myRank.NAME				= myRank.GetString( "NAME" );
            ZGPlayerData._myRank.SCORE				= (int)myRank.GetNumber( "SCORE" );
            ZGPlayerData._myRank.UPDATE_DAY			= myRank.GetString( "UPDATE_DAY" );
            ZGPlayerData._myRank.DEVICE				= RANK_DEVICE_TYPE.NONE;
            ZGPlayerData._myRank.COUNTRY_CODE		= myRank.GetString( "COUNTRY" );
            ZGPlayerData._myRank.KNIGHT				= myRank.GetString( "KNIGHT" );

            // No list entries means no reference score, so RANK is -1.
            if( _last50Rank == null )
            {
                ZGPlayerData._checked_topRank = false;
                ZGPlayerData._myRank.RANK = -1;
            }
            else if( _last50Rank.SCORE > ZGPlayerData._myRank.SCORE )
            {
                ZGPlayerData._checked_topRank = false;
                ZGPlayerData._myRank.RANK = GetRankTopPercent( _last50Rank.SCORE, ZGPlayerData._myRank.SCORE );
            }
            else if( ZGPlayerData._myRank.ID.Equals( _last50Rank.ID ) == true )
            {
                ZGPlayerData._myRank.RANK = _last50Rank.RANK;
                ZGPlayerData._checked_topRank = true;
            }
            else
            {
                // A tie with the last entry's score under a different ID falls to the else branch.
                // GetRankTopPercent then returns 1 for equal scores.
                if( _last50Rank.SCORE < ZGPlayerData._myRank.SCORE )
                {
                    ZGPlayerData._checked_topRank = true;

                    // If the player's ID is not found in the list, RANK keeps its previous value.
                    for( int i = 0; i < ZGPlayerData._ranklist.Count; ++i )
                    {
                        if( ZGPlayerData._ranklist[i].ID.Equals( ZGPlayerData._myRank.ID )
                           )
                        {
                            ZGPlayerData._myRank.RANK = ZGPlayerData._ranklist[i].RANK;
                            break;
                        }
                    }
                }
                else
                {
                    ZGPlayerData._checked_topRank = false;
                    ZGPlayerData._myRank.RANK = GetRankTopPercent( _last50Rank.SCORE, ZGPlayerData._myRank.SCORE );
                }
            }
        }
    }

    //패킷 내부
    private int GetRankTopPercent( float lastScore, float myScore )
    {
        float[] percents = { 0.0f, 0.49f, 0.59f, 0.69f, 0.79f, 0.89f, 0.94f, 0.96f, 0.98f };
        int[] percentsID = { -1, 50, 40, 30, 20, 10, 5, 3, 1 };
        for( int i = 0; i < percents.Length; ++i )
        {
            if( myScore < lastScore * percents[i] )
            {
                if( i - 1 < 0 )
                    return -1;
                else
                    return percentsID[i - 1];
            }
        }

        return 1;
    }

    //UI 내부
    public static string GetRankPercent( int rank )
    {
        string percent = string.Empty;
        switch( rank )
        {
            case 1:
                percent = "1%";
                break;
            case 3:
                percent = "2-3%";
                break;
            case 5:
                percent = "4-5%";
                break;
            case 10:
                percent = "6-10%";
                break;
            case 20:
                percent = "11-20%";
                break;
            case 30:
                percent = "21-30%";
                break;
            case 40:
                percent = "31-40%";
                break;
            case 50:
                percent = "41-50%";
                break;
            default:
                percent = "50%↓";
                break;
        }
        return percent;
    }

}
