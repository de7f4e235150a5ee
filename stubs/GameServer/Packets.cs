// Stand-in for the game's servers, written for this project (not the game's server code).
// Packet.php: the form field "data" is JSON {PACKET: <SERVER_PACKET name>, login_id, ...fields}; the reply is
// JSON {RESULT: 0 ok / error code, server_time: "yyyy-MM-dd HH:mm:ss", ...the fields the packet reads}.
// RESULT codes: 98 bad data, 99 unknown packet, 100 unknown login_id, 10 free coin not ready, 20 hit mode
// still waiting, 30 no login reward today, 31 login reward does not match the day, 40 limited edition
// not on sale.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer;

public partial class Server
{
    object Packet(Form f, string baseUrl)
    {
        var reply = new JsonObject { ["RESULT"] = 0 };
        JsonObject data = null;
        try { data = JsonNode.Parse(f["data"]) as JsonObject; } catch (JsonException) { }
        var u = data == null ? null : FindUser(Str(data["login_id"]));
        int result = data == null ? 98 : u == null ? 100 : 99;
        // the notices are asked at boot, before any login
        if (data != null && u == null && Str(data["PACKET"]) == "NOTIFY") result = Notify(null, data, reply);
        if (u != null)
        {
            switch (Str(data["PACKET"]))
            {
                case "GET_USER_INFO": result = GetUserInfo(u, data, reply); break;
                case "SET_USER_INFO": result = SetUserInfo(u, data, reply); break;
                case "NOTIFY": result = Notify(u, data, reply); break;
                case "SET_NOTIFY": u.SeenNotices.Add(Str(data["NOTICE_ID"])); result = 0; break;
                case "ERROR_LOG": result = 0; break;
                case "TAKE_TIME_COIN": result = TakeTimeCoin(u, data, reply); break;
                case "GET_HIT_MODE": result = HitMode(u, reply); break;
                case "SET_HIT_MODE": result = SetHitMode(u, data, reply); break;
                case "SET_LOGIN_REWARD": result = SetLoginReward(u, data, reply); break;
                case "GET_FB_QUEST": result = GetFbQuest(u, reply); break;
                case "SET_FB_QUEST": u.FbDQuest = Str(data["FB_DQUEST"]); u.FbAQuest = Str(data["FB_AQUEST"]); result = 0; break;
                case "GET_FB_FRIEND": result = GetFbFriend(u, data, reply); break;
                case "GET_LIMITED_EDITION": result = LimitedEdition(reply); break;
                case "BUY_LIMITED_EDITION": result = BuyLimitedEdition(data); break;
                case "GET_PRESENT": result = GetPresent(u, reply); break;
                case "GET_RANK": result = GetRank(u, data, reply); break;
                case "GET_HONOR": result = GetHonor(reply); break;
            }
        }
        reply["RESULT"] = result;
        reply["server_time"] = Time(Now);
        return reply;
    }

    #region User data
    int GetUserInfo(User u, JsonObject d, JsonObject r)
    {
        r["name"] = u.Name;
        r["coin"] = u.Coin;
        r["best"] = u.Best;
        r["wcode"] = u.WCode;
        r["wlevel"] = u.WLevel;
        r["last_knight"] = u.LastKnight;
        r["town_level"] = u.TownLevel;
        r["coin_double"] = u.CoinDouble ? "Y" : "N";
        r["free_coin_time"] = Time(u.NextFreeCoin);
        r["country"] = u.Country;
        r["knights"] = new JsonArray(u.Knights.Select(k => (JsonNode)k).ToArray());
        r["achive"] = u.Achive.DeepClone();
        r["season"] = Int(Cfg("server_info")["season"]);
        r["login_reward_day"] = LoginRewardDay(u, out bool open);
        r["login_reward_open"] = open ? "Y" : "N";
        r["mail_cnt"] = u.Mails.Count;
        return 0;
    }

    int SetUserInfo(User u, JsonObject d, JsonObject r)
    {
        int best = Int(d["best"]);
        if (best > u.Best) { u.BestDay = Now; RecordScore(u, best); }
        if (d["score"] != null) RecordScore(u, Int(d["score"]));
        if (Str(d["name"]).Length > 0) u.Name = Str(d["name"]);
        u.Coin = Int(d["coin"]);
        u.Best = best;
        u.WCode = Str(d["wcode"]);
        u.WLevel = Int(d["wlevel"]);
        u.LastKnight = Str(d["last_knight"]);
        u.TownLevel = Int(d["town_level"]);
        u.CoinDouble = Str(d["coin_double"]) == "Y";
        if (d["country"] != null) u.Country = Str(d["country"]);
        if (d["knights"] is JsonArray knights) u.Knights = knights.Select(Str).Distinct().ToList();
        if (d["achive"] is JsonArray achive) u.Achive = (JsonArray)achive.DeepClone();
        return 0;
    }

    int Notify(User u, JsonObject d, JsonObject r)
    {
        if (u != null) u.Device = Str(d["device"]);
        var list = new JsonArray();
        foreach (var n in Cfg("notices").AsArray())
        {
            string lang = Str(n["language"]);
            if (u != null && u.SeenNotices.Contains(Str(n["TYPE"]) + Str(n["ID"]))) continue;
            if (lang.Length > 0 && lang != Str(d["Language"])) continue;
            if (Now < ParseTime(Str(n["from"]), DateTime.MinValue) || Now > ParseTime(Str(n["to"]), DateTime.MaxValue)) continue;
            var notice = new JsonObject();
            foreach (var key in new[] { "TYPE", "ID", "REWORD_ID", "TITLE", "TEXT" }) notice[key] = Str(n[key]);
            notice["REWORD_CNT"] = Int(n["REWORD_CNT"]);
            list.Add(notice);
        }
        r["NOTICE"] = list;
        return 0;
    }

    /// <summary>The free coin, every "hours" hours: coin = the new total, free_coin_time = the next time.</summary>
    int TakeTimeCoin(User u, JsonObject d, JsonObject r)
    {
        r["free_coin_time"] = Time(u.NextFreeCoin);
        r["coin"] = u.Coin;
        r["take_coin"] = 0;
        if (Now < u.NextFreeCoin) return 10;
        int amount = Int(Cfg("free_coin")["coin"]);
        u.Coin += amount;
        u.NextFreeCoin = Now.AddHours(Int(Cfg("free_coin")["hours"]));
        r["free_coin_time"] = Time(u.NextFreeCoin);
        r["coin"] = u.Coin;
        r["take_coin"] = amount;
        return 0;
    }
    #endregion

    #region Hit mode, login reward, Facebook
    /// <summary>HitModeTime: Unix seconds when hit mode opens (0 = open); HitModeTime_ori: the server's now.</summary>
    int HitMode(User u, JsonObject r)
    {
        r["HitModeTime"] = Epoch(u.NextHitMode);
        r["HitModeTime_ori"] = Epoch(Now);
        r["Facebook"] = u.FacebookId.Length > 0 ? "Y" : "N";
        return 0;
    }

    int SetHitMode(User u, JsonObject d, JsonObject r)
    {
        HitMode(u, r);
        if (Now < u.NextHitMode) return 20;
        u.LastHitCount = Int(d["hitCount"]);
        u.NextHitMode = Now.AddMinutes(Int(Cfg("hit_mode")["wait_minutes"]));
        return HitMode(u, r);
    }

    /// <summary>
    /// The day (0-based) of the login reward to take, and whether it can be taken: once per calendar day;
    /// after the last day of the table a new round starts the next day.
    /// </summary>
    int LoginRewardDay(User u, out bool open)
    {
        int days = Cfg("login_reward").AsArray().Count;
        bool newDay = u.LrLastClaim.Date < Now.Date;
        if (u.LrClaimed >= days && newDay) u.LrClaimed = 0;
        open = newDay && u.LrClaimed < days;
        return u.LrClaimed;
    }

    int SetLoginReward(User u, JsonObject d, JsonObject r)
    {
        int day = LoginRewardDay(u, out bool open);
        if (!open) return 30;
        var reward = Cfg("login_reward")[day];
        string code = Str(reward["code"]);
        if (Str(d["LR_CODE"]) != code || (code == "COIN" && Int(d["LR_CNT"]) != Int(reward["cnt"]))) return 31;
        AddMail(u, "R", "E", code, code == "COIN" ? Int(reward["cnt"]) : 1);
        u.LrClaimed++;
        u.LrLastClaim = Now;
        return 0;
    }

    /// <summary>FB_NEW_QUEST "Y" on the first ask of a day (the daily quests FB_DQUEST start empty).</summary>
    int GetFbQuest(User u, JsonObject r)
    {
        bool newDay = u.FbQuestDay != Now.Date;
        if (newDay) { u.FbDQuest = ""; u.FbQuestDay = Now.Date; }
        r["FB_NEW_QUEST"] = newDay ? "Y" : "N";
        r["FB_AQUEST"] = u.FbAQuest;
        r["FB_DQUEST"] = u.FbDQuest;
        return 0;
    }

    /// <summary>The sent Facebook friends that have game accounts, and when coins were last sent to each.</summary>
    int GetFbFriend(User u, JsonObject d, JsonObject r)
    {
        var friends = new JsonArray();
        foreach (var entry in (d["FB_FriendList"] as JsonArray) ?? new JsonArray())
        {
            string fbId = Str(entry?["ID"]);
            var friend = fbId.Length == 0 ? null : Users.Values.FirstOrDefault(x => x.FacebookId == fbId);
            if (friend != null)
                friends.Add(new JsonObject { ["ID"] = fbId, ["Score"] = friend.Best, ["NAME"] = friend.Name, ["login_id"] = friend.LoginId.ToString() });
        }
        r["FB_ID"] = string.Join("#", u.CoinSentTo.Keys);
        r["FB_DATE"] = string.Join("#", u.CoinSentTo.Values.Select(Epoch));
        r["FB_TIME"] = Epoch(Now);
        r["FB_FriendList"] = friends;
        return 0;
    }
    #endregion

    #region Limited edition
    bool LimitedOnSale(JsonNode c)
    {
        return c != null && LimitedLeft > 0 && Now >= ParseTime(Str(c["from"]), DateTime.MinValue) && Now <= ParseTime(Str(c["to"]), DateTime.MaxValue);
    }

    int LimitedEdition(JsonObject r)
    {
        var c = Cfg("limited_edition");
        var list = new JsonArray();
        if (c != null)
            list.Add(new JsonObject
            {
                ["limited_edition"] = LimitedOnSale(c) ? "Y" : "N", ["index"] = Int(c["index"]), ["cnt"] = LimitedLeft,
                ["from"] = Str(c["from"]), ["to"] = Str(c["to"]), ["knight_code"] = Str(c["knight_code"]), ["sale_code"] = Str(c["sale_code"]),
            });
        r["limited_edition"] = list;
        return 0;
    }

    int BuyLimitedEdition(JsonObject d)
    {
        var c = Cfg("limited_edition");
        if (!LimitedOnSale(c) || Int(d["index"]) != Int(c["index"])) return 40;
        LimitedLeft--;
        return 0;
    }
    #endregion

    #region Ranks
    int Week(DateTime t)
    {
        return (int)Math.Floor((t.Date - ParseTime(Str(Cfg("week_start")), new DateTime(2015, 1, 5))).TotalDays / 7) + 1;
    }

    void RecordScore(User u, int score)
    {
        int w = Week(Now);
        if (score > 0 && (!u.WeekBest.TryGetValue(w, out var e) || score > e.Score)) u.WeekBest[w] = (score, Now);
    }

    /// <summary>Users by score, best first: all-time best (week null) or the best of one week.</summary>
    List<(User U, int Score, DateTime Day)> Ranked(int? week)
    {
        var list = new List<(User U, int Score, DateTime Day)>();
        foreach (var u in Users.Values)
        {
            if (week == null) list.Add((u, u.Best, u.BestDay));
            else if (u.WeekBest.TryGetValue(week.Value, out var e)) list.Add((u, e.Score, e.Day));
        }
        return list.Where(x => x.Score > 0).OrderByDescending(x => x.Score).ThenBy(x => x.Day).ThenBy(x => x.U.LoginId).ToList();
    }

    static JsonObject RankEntry(User u, int score, DateTime day)
    {
        return new JsonObject
        {
            ["ID"] = u.LoginId.ToString(), ["NAME"] = u.Name, ["SCORE"] = score, ["UPDATE_DAY"] = day == DateTime.MinValue ? "" : day.ToString("yyyy-MM-dd"),
            ["DEVICE"] = u.Device, ["COUNTRY"] = u.Country, ["KNIGHT"] = u.LastKnight,
            ["GOLD_CNT"] = u.Gold, ["SILVER_CNT"] = u.Silver, ["BRONZE_CNT"] = u.Bronze,
        };
    }

    /// <summary>RANK_TYPE "TOTAL": all-time bests; otherwise ("WEEK", the default) this week's bests.</summary>
    int GetRank(User u, JsonObject d, JsonObject r)
    {
        var ranked = Ranked(Str(d["RANK_TYPE"]).ToUpperInvariant() == "TOTAL" ? (int?)null : Week(Now));
        var list = new JsonArray(ranked.Take(Int(Cfg("rank_size"))).Select(x => (JsonNode)RankEntry(x.U, x.Score, x.Day)).ToArray());
        r["RANK"] = list;
        var mine = ranked.FirstOrDefault(x => x.U == u);
        r["MY_RANK"] = RankEntry(u, mine.U == null ? 0 : mine.Score, mine.U == null ? Now : mine.Day);
        return 0;
    }

    /// <summary>The winner of each past week, latest first, with WEEK = the week's number.</summary>
    int GetHonor(JsonObject r)
    {
        int current = Week(Now);
        var list = new JsonArray();
        foreach (int w in Users.Values.SelectMany(x => x.WeekBest.Keys).Where(w => w < current).Distinct().OrderByDescending(w => w).Take(Int(Cfg("rank_size"))))
        {
            var top = Ranked(w).FirstOrDefault();
            if (top.U == null) continue;
            var entry = RankEntry(top.U, top.Score, top.Day);
            entry["WEEK"] = w;
            list.Add(entry);
        }
        r["RANK"] = list;
        return 0;
    }

    /// <summary>
    /// Last week's present, once: the place in last week's ranking picks an entry of week_present (medal and
    /// coin); the medal and the coins are put in the R tab (type W) and answered with Receive "OK".
    /// </summary>
    int GetPresent(User u, JsonObject r)
    {
        int week = Week(Now) - 1;
        r["Receive"] = "NO";
        foreach (var key in new[] { "gold", "silver", "bronze", "coin" }) r[key] = 0;
        int place = Ranked(week).FindIndex(x => x.U == u) + 1;
        var presents = Cfg("week_present").AsArray();
        if (place == 0 || place > presents.Count || !u.PresentWeeks.Add(week)) return 0;
        var present = presents[place - 1];
        string medal = Str(present["medal"]).ToUpperInvariant();
        int coin = Int(present["coin"]);
        if (medal == "GOLD") u.Gold++;
        else if (medal == "SILVER") u.Silver++;
        else if (medal == "BRONZE") u.Bronze++;
        if (medal.Length > 0) { AddMail(u, "R", "W", medal, 1); r[medal.ToLowerInvariant()] = 1; }
        if (coin > 0) AddMail(u, "R", "W", "COIN", coin);
        r["coin"] = coin;
        r["Receive"] = "OK";
        return 0;
    }
    #endregion
}
