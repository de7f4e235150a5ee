/*
 * Tracks the hit-mode timer and opens the matching scarecrow UI. SetHitModeTime is shared with
 * ZGPacket_SetHitModeData, so both responses update the same static times. IsPlay is true while
 * sec_ori is greater than sec. Otherwise the difference sec minus sec_ori is shown as HH:MM.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class ZGPacket_GetHitModeData : ZGPacket
{
    public static long sec = 0;
    public static long sec_ori = 0;

    public static bool IsPlay
    {
        get
        {
            long sec = sec_ori - ZGPacket_GetHitModeData.sec;

            System.TimeSpan _span = new System.TimeSpan(sec);

            return _span.TotalSeconds > 0;
        }
    }



    public ZGPacket_GetHitModeData()
    {
		
    }
    protected override void Complete(JSONObject json)
    {
		ZGPacket_GetHitModeData.SetHitModeTime( json );
		// Any value other than exactly "N" sets the flag to true.
		ZGPacket_FACEBOOK_COIN.FACE_BOOK_SEET_KNIGHT = json.GetString( "Facebook" ).Equals( "N" ) == true ? false : true;
    }
	
	public static void SetHitModeTime( JSONObject json )
	{
		string NO_TIME = "NO";
		// A "NO" value leaves the previous sec and sec_ori in place before the UI is chosen.
		if(NO_TIME.Equals(json.GetString("HitModeTime"))==false)
		{
			sec = (long)json.GetNumber("HitModeTime");
			sec_ori = (long)json.GetNumber("HitModeTime_ori");
		}
		
		if(ZGPacket_GetHitModeData.IsPlay == true)
		{
			ZGScarecrowTalkUI.OnOpenReady();
		}
		else
		{
			// Not negative here because IsPlay was false. For example, a difference of 5400 s
			// shows "01:30". Hours are the within-day component, so 90000 s shows "01:00".
			long sec = ZGPacket_GetHitModeData.sec - ZGPacket_GetHitModeData.sec_ori;
			
			System.DateTime _date = System.DateTime.MinValue;
			_date = _date.AddSeconds(sec);
			
			System.TimeSpan _span = new System.TimeSpan(_date.Ticks);
			string hm = string.Format("{0}:{1}",_span.Hours.ToString("D2"),_span.Minutes.ToString("D2"));
			ZGScarecrowTalkUI.OnOpen(hm);
		}
	}
}
