/*
 * Opens the weekly rank present popup when the response's Receive field is "OK". The medal is
 * chosen by the first positive count among gold, silver and bronze, in that order. For example,
 * gold 0 and silver 2 give SILVER. The coin amount is passed along. The popup is skipped if the UI
 * manager or its popup is missing.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class ZGPacket_WeekRankPresent : ZGPacket
{
    public ZGPacket_WeekRankPresent()
    {
        
    }

    protected override void Complete(JSONObject json)
    {
        string check = json.GetString("Receive");
        if(check.Equals("OK") == true)
        {
            RANK_IndemnifyMedal medal = RANK_IndemnifyMedal.NONE;
            if(json.GetNumber("gold") > 0)
            {
                medal = RANK_IndemnifyMedal.GOLD;
            }
            else if(json.GetNumber("silver") > 0)
            {
                medal = RANK_IndemnifyMedal.SILVER;
            }
            else if(json.GetNumber("bronze") > 0)
            {
                medal = RANK_IndemnifyMedal.BRONZE;
            }
            else
            {
                medal = RANK_IndemnifyMedal.NONE;
            }

            int coin = (int)json.GetNumber("coin");

            if(ZGUIManager._instance != null && ZGUIManager._instance._presentPopup != null)
            {
                ZGUIManager._instance._presentPopup.Open(medal, coin);
            }
        }
    }
}
