// Stand-in for Google Play Games for Unity (namespaces GooglePlayGames, GooglePlayGames.BasicApi): a
// game service whose Activate() makes it UnityEngine.Social.Active. Sign-in always succeeds, with the
// user name from the setting PGS_USER_NAME (else "Player") and the id from PGS_USER_ID (else one made
// from the name); achievement progress, scores and the UIs shown are recorded in public static lists.
// Callbacks run synchronously. Written for this project, not the plug-in's code.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public sealed class Progress { public string AchievementId; public double Value; }
        public sealed class Score { public long Value; public string Board; }

        public static readonly List<Progress> ReportedProgress = new List<Progress>();
        public static readonly List<Score> ReportedScores = new List<Score>();
        /// <summary>"achievements" or "leaderboard", each time the game shows that UI.</summary>
        public static readonly List<string> ShownUIs = new List<string>();

        static PlayGamesPlatform _instance;
        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance { get { return _instance ?? (_instance = new PlayGamesPlatform()); } }

        bool _authenticated;
        string _userName = "", _id = "0";

        PlayGamesPlatform() { }

        /// <summary>Starts a new, signed-out instance (the configuration has nothing this stand-in uses).</summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { _instance = new PlayGamesPlatform(); }

        /// <summary>Makes this platform the one that UnityEngine.Social hands its calls to.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            Log("activated as Social.Active");
            return Instance;
        }

        static void Log(string message) { if (DebugLogEnabled) Debug.Log("[Play Games] " + message); }

        // ---- ISocialPlatform ----
        public ILocalUser localUser { get { return this; } }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (_authenticated) ReportedProgress.Add(new Progress { AchievementId = achievementID, Value = progress });
            Log("ReportProgress " + achievementID + " " + progress + (_authenticated ? "" : " refused: not signed in"));
            callback?.Invoke(_authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (_authenticated) ReportedScores.Add(new Score { Value = score, Board = board });
            Log("ReportScore " + score + " " + board + (_authenticated ? "" : " refused: not signed in"));
            callback?.Invoke(_authenticated);
        }

        public void ShowAchievementsUI() { ShownUIs.Add("achievements"); Log("ShowAchievementsUI"); }
        public void ShowLeaderboardUI() { ShownUIs.Add("leaderboard"); Log("ShowLeaderboardUI"); }

        // ---- ILocalUser ----
        public void Authenticate(Action<bool> callback)
        {
            string name = Environment.GetEnvironmentVariable("PGS_USER_NAME");
            _userName = string.IsNullOrEmpty(name) ? "Player" : name;
            string id = Environment.GetEnvironmentVariable("PGS_USER_ID");
            _id = string.IsNullOrEmpty(id) ? "g" + StableHash(_userName) : id;
            _authenticated = true;
            Log("signed in as " + _userName);
            callback?.Invoke(true);
        }

        static uint StableHash(string s)
        {
            uint h = 2166136261;
            foreach (char c in s) h = (h ^ c) * 16777619;
            return h;
        }

        public bool authenticated { get { return _authenticated; } }
        public string userName { get { return _userName; } }
        public string id { get { return _id; } }
        public bool underage { get { return false; } }
    }
}
