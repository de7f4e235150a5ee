/*
 * Syncs the player's Facebook friend list with the game server. SetField sends every friend ID and
 * shows the loading UI. Complete merges each returned score, name and login id into
 * ZGLogin._fBData and derives whether a coin can be sent. It then sorts the list by score, keeps
 * the top 50 and hides the loading UI. ErrorFunc also hides it. MakeID and MakeTM build '#'-joined
 * strings of login ids and save times in list order, the same layout Complete splits from FB_ID
 * and FB_DATE.
 */
using UnityEngine;
using Boomlagoon.JSON;
using System.Text;

/// <summary>
/// Serializable pairing of a URLTYPE with a URL string.
/// </summary>
[System.Serializable]
public class URL_to_quadarex
{
	public enum URLTYPE : int
	{
		LOGIN = 0,
		RELOGIN,
		FASTACCOUNT,
		JOIN,
		GAMESERVER_ID,
		SERVERTIME_TICK,
		FRIEND_SEND_COIN,
		FB_ID_CHANGE,
    Checked_StartPackage
	};
	
	public URLTYPE 	        TYPE;
	public string            URL;
}

public class ZGPacket_GetFBFriendListData : ZGPacket
{
    public ZGPacket_GetFBFriendListData()
    {

    }

    /// <summary>
    /// Shared by MakeID and MakeTM and cleared at the start of each, so each returned string is
    /// built from scratch.
    /// </summary>
    private static StringBuilder sb = new StringBuilder();
    protected override void SetField( JSONObject json )
    {
		
        JSONArray _array = new JSONArray();

		Debug.Log("==============================Get FriendList To GameServer==============================");
                      // Sends one {ID} object per friend, in list order.
                      for( int i = 0; i < ZGLogin._fBData.Count; i++ )
              {
                  JSONObject _jsonData = new JSONObject();
                  _jsonData.Add("ID", ZGLogin._fBData[i].ID);
                  _array.Add(_jsonData);
              }

		json.Add( "FB_FriendList", _array );
		// Paired with the Loading(false,false) calls in Complete and ErrorFunc, which hide it on
		// either outcome.
		ZGUIManager.Loading(true,true);

    }

    protected override void Complete(JSONObject json)
    {
		Debug.Log("==============================Get FriendList To Complete==============================");

        string FB_ID			=	json.GetString( "FB_ID" );
        string FB_DATE			=   json.GetString( "FB_DATE" );
        // FB_ID and FB_DATE are parallel lists: the k-th login id goes with the k-th saved time in
        // seconds.
        string[] f_fb_id_list			=	FB_ID.Split( new char[ ] { '#' } );    
        string[] f_fb_date_list		=	FB_DATE.Split( new char[ ] { '#' } );    

        JSONArray _array = json.GetArray( "FB_FriendList" );
        
        long sec_now = (long)json.GetNumber( "FB_TIME" );

        // Friends absent from the response keep their earlier score, name and coin state.
        if( _array != null )
        {
            for( int i = 0 ; i < _array.Length; ++i )
            {
                string id = _array[ i ].Obj.GetString( "ID" );

                for(int j = 0;j<ZGLogin._fBData.Count;j++)
                {
                	// Only the first local friend with a matching ID is updated, because of the
                	// break below.
                	if(ZGLogin._fBData[j].ID.Equals(id)==true)
                	{
						ZGLogin._fBData[j].SCORE = (int)_array[ i ].Obj.GetNumber("Score");
						ZGLogin._fBData[j].NAME  = _array[ i ].Obj.GetString("NAME");
                        ZGLogin._fBData[j].LOGIN_ID  = _array[ i ].Obj.GetString("login_id");

                        for(int k=0;k<f_fb_id_list.Length;k++)
                        {
                            if(f_fb_id_list[k].Equals(ZGLogin._fBData[j].LOGIN_ID))
                            {
                                long sec_sav = 0;
                                // A login id with no matching date entry gets a save time of 0,
                                // which makes IsCOIN true once FB_TIME is at least one day. A
                                // present but non-numeric date entry makes Int64.Parse throw.
                                if(k >= f_fb_date_list.Length || f_fb_date_list[k] == null)
                                    sec_sav = 0;
                                else
                                    sec_sav = System.Int64.Parse(f_fb_date_list[k]);

                                ZGLogin._fBData[j].SAVE_SEC = sec_sav;
                                ZGLogin._fBData[j].IsCOIN = IsSendCoin(sec_now,sec_sav);
                                break;
                            }
                        }
                		break;
                	}
                }
            }
        }

        /////////////////////  //내림차순  //////////////////////
        ZGLogin._fBData.Sort( delegate ( ZGFBFriendData t1, ZGFBFriendData t2 )
        {
			// Orders by descending SCORE. List.Sort is not stable, so friends with equal scores
			// may change order.
			if( t1.SCORE > t2.SCORE )
			{
				return -1;
			}
			else if( t1.SCORE < t2.SCORE )
			{
				return 1;
			}
			
			return 0;
        } );

		
        ////////////////////  50개 제한 ///////////////////////
        for( int i = ZGLogin._fBData.Count - 1; i > 0; i-- )
        {
            if( i >= 50 )
            {
                ZGLogin._fBData.RemoveAt( i );
            }
        }

        Debug.Log( _array );
		ZGUIManager.Loading(false,false);
	}



    //코인 지급 여부 체크하는 함수.
    private bool IsSendCoin( long sec_now, long sec_sav )
    {
        System.DateTime _dateNow = new System.DateTime(1970,1,1);
        System.DateTime _dateSav = new System.DateTime(1970,1,1);

        _dateNow = _dateNow.AddSeconds(sec_now);
        _dateSav = _dateSav.AddSeconds(sec_sav);

        System.TimeSpan   timeSpan = new System.TimeSpan(_dateNow.Ticks - _dateSav.Ticks);

        int dd = timeSpan.Days;

        return dd > 0;
    }

    protected override void ErrorFunc(int errorID)
    {
        ZGUIManager.Loading(false,false);
    }

    /// <summary>
    /// Joins every friend's LOGIN_ID with '#', with no trailing separator. An empty friend list
    /// gives an empty string.
    /// </summary>
    public static string MakeID()
    {

        sb.Length = 0;
        for( int i = 0; i < ZGLogin._fBData.Count; i++ )
        {
            sb.Append( ZGLogin._fBData[ i ].LOGIN_ID );

            if( i + 1 < ZGLogin._fBData.Count )
            {
                sb.Append( "#" );
            }
        }

        return sb.ToString();


    }

    /// <summary>
    /// Joins SAVE_SEC values in the same order as MakeID, so the k-th time lines up with the k-th
    /// id.
    /// </summary>
    public static string MakeTM()
    {
        sb.Length = 0;
        for( int i = 0; i < ZGLogin._fBData.Count; i++ )
        {
            sb.Append( ZGLogin._fBData[ i ].SAVE_SEC );

            if( i + 1 < ZGLogin._fBData.Count )
            {
                sb.Append( "#" );
            }
        }

        return sb.ToString();
    }
}
