/*
 * Builds the save request from ZGPlayerData: plain values as fields, owned knight codes as a
 * string array, and each achievement as an object with KEY, CNT and QUEST_COUNT. The names match
 * what ZGPacket_GetUserInfo.Complete reads back, and coin_double uses the same "Y"/"N". "country"
 * is sent but not read by that Complete, and "free_coin_time" is read there but not sent here.
 */
using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// 유저 정보 저장. Sends what ZGPlayerData holds. It is kept locally first, and the local copy is
/// dropped once the server has it.
/// </summary>
public class ZGPacket_SetUserInfo : ZGPacket
{
    public ZGPacket_SetUserInfo()
    {
    }

    protected override void SetField(JSONObject json)
    {
        // ZGWWW.Send calls SetField before the request goes out, so the local save is written even
        // when the request then fails.
        ZGPlayerData.LocalSave();

        json.Add("name", ZGPlayerData._name);
        json.Add("coin", ZGPlayerData._coin);
        json.Add("best", ZGPlayerData._best);
        json.Add("wcode", ZGPlayerData._wcode);
        json.Add("wlevel", ZGPlayerData._wlevel);
        json.Add("last_knight", ZGPlayerData._last_knight);
        json.Add("town_level", ZGPlayerData._townLevel);
        json.Add("coin_double", ZGPlayerData._isCoinDoubleBuff ? "Y" : "N");
        json.Add("country", ZGOPTION.COUNTRY);

        JSONArray knights = new JSONArray();
        for (int i = 0; i < ZGPlayerData._characterCode.Count; i++)
        {
            knights.Add(ZGPlayerData._characterCode[i]);
        }
        json.Add("knights", knights);

        JSONArray achive = new JSONArray();
        for (int i = 0; i < ZGPlayerData._achivementData.Count; i++)
        {
            JSONObject data = new JSONObject();
            data.Add("KEY", ZGPlayerData._achivementData[i].KEY);
            data.Add("CNT", ZGPlayerData._achivementData[i].CNT);
            data.Add("QUEST_COUNT", ZGPlayerData._achivementData[i].QUEST_COUNT);
            achive.Add(data);
        }
        json.Add("achive", achive);
    }

    /// <summary>
    /// Runs only when the reply has RESULT 0; on any error the base ErrorFunc only logs, so the
    /// local copy stays.
    /// </summary>
    protected override void Complete(JSONObject json)
    {
        ZGPlayerData.ServerUploadOK();
    }
}
