using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

/// <summary>
/// 유저 정보 받기. The reply holds what the server saved for the player; it replaces ZGPlayerData
/// and sets the season, the login reward, the mail count and the free coin time. The country is
/// read by FuncManager.InitCountry from the same reply.
/// </summary>
public class ZGPacket_GetUserInfo : ZGPacket
{
    public static bool _serverDataLoad = false;

    public ZGPacket_GetUserInfo()
    {
    }

    protected override void Complete(JSONObject json)
    {
        ZGPlayerData._name = json.GetString("name");
        ZGPlayerData._coin = (int)json.GetNumber("coin");
        ZGPlayerData._best = (int)json.GetNumber("best");
        ZGPlayerData._wcode = json.GetString("wcode");
        ZGPlayerData._wlevel = (int)json.GetNumber("wlevel");
        ZGPlayerData._last_knight = json.GetString("last_knight");
        ZGPlayerData._townLevel = (int)json.GetNumber("town_level");
        ZGPlayerData._isCoinDoubleBuff = json.GetString("coin_double").Equals("Y");
        ZGPlayerData._freeTimeCoin = json.GetString("free_coin_time");

        ZGPlayerData._characterCode.Clear();
        JSONArray knights = json.GetArray("knights");
        for (int i = 0; knights != null && i < knights.Length; i++)
        {
            ZGPlayerData._characterCode.Add(knights[i].Str);
        }

        ZGPlayerData._achivementData.Clear();
        JSONArray achive = json.GetArray("achive");
        for (int i = 0; achive != null && i < achive.Length; i++)
        {
            ZGAchivementServerData data = new ZGAchivementServerData();
            data.KEY = achive[i].Obj.GetString("KEY");
            data.CNT = (int)achive[i].Obj.GetNumber("CNT");
            data.QUEST_COUNT = (int)achive[i].Obj.GetNumber("QUEST_COUNT");
            ZGPlayerData._achivementData.Add(data);
        }

        ZGWWW.Season = (int)json.GetNumber("season");
        ZGWWW.LoginReward.SetData((int)json.GetNumber("login_reward_day"), json.GetString("login_reward_open").Equals("Y"));
        ZGWWW.newMailCnt = (int)json.GetNumber("mail_cnt");

        _serverDataLoad = true;

        // The account's last knight comes into play as the shop's Ready puts one in
        // (ZGUIManager.Clk_ReadyCharacter), and the HUD shows the account's values.
        ZGExcelData_Knight knight = ZGDataContainer.GetKnightData(ZGPlayerData._last_knight);
        if (knight != null)
        {
            ZGPlayer.player.Init(knight, ZGPlayer.player._playerWeaponData, ZGPlayer.player.cachedTransform.position);
        }
        ZGPlayerInfoUi.Refresh();
    }

    /// <summary>
    /// True when the equipment in use is not the player's: a knight the player does not own, or
    /// a weapon the sheet does not hold.
    /// </summary>
    public static bool Verify(string weaponCode, string knightCode)
    {
        if (ZGPlayerData._characterCode.Contains(knightCode) == false)
        {
            return true;
        }
        return ZGDataContainer.GetExcelData("Weapon", weaponCode) == null;
    }
}
