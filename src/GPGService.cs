/*
 * Sets up Google Play Games as the Social platform and sends achievement progress and leaderboard
 * scores to it. Awake activates the platform and puts the two static handlers on FuncManager, so
 * game code reports through those delegates. Start signs the player in unless an earlier failure
 * stored the CancelSocial flag. The handlers map a game enum to an id string and pass it to the
 * instance. The instance's report methods do nothing until the local user is authenticated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using Prime31;

using P31;
using P31.Zero;

public class GPGService : MonoBehaviour
{
    static GPGService instance = null;
    static Action<bool> jr;
    void Awake()
    {
        instance = this;
        // Assigned with =, so these replace any handlers already set on FuncManager.
        FuncManager.OnAchivement = OnGoogleAchivement;
        FuncManager.OnLeaderBoard = OnGoogleLeaderBoard;

        PlayGamesClientConfiguration clientconfig = new PlayGamesClientConfiguration.Builder().Build();
        // The configuration is given before Activate, which makes Play Games the platform behind
        // the Social calls in this class.
        PlayGamesPlatform.InitializeInstance(clientconfig);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
    }

    void Start()
    {
        string cancelSocial = PlayerPrefs.GetString("CancelSocial");
        // A failed sign-in stores "Y" under CancelSocial, so later launches skip the automatic
        // prompt. Nothing in this class clears it.
        if (string.IsNullOrEmpty(cancelSocial))
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Debug.Log("Authentication successful");
                    string userInfo = "Username: " + Social.localUser.userName +
                        "\nUser ID: " + Social.localUser.id +
                        "\nIsUnderage: " + Social.localUser.underage;
                    Debug.Log(userInfo);
                }
                else
                {
                    Debug.Log("Authentication failed");
                    PlayerPrefs.SetString("CancelSocial", "Y");
                }
            });
        }
    }


    /// <summary>
    /// Waits one second and then opens the leaderboard screen. It runs only when started as a
    /// coroutine.
    /// </summary>
    IEnumerator Achive()
    {
        yield return new WaitForSeconds(1.0f);
        Social.ShowLeaderboardUI();

    }

    static public void OnGoogleAchivement(enumGoogleAchivement type, double score)
    {
        string achievementId = string.Empty;
        switch (type)
        {
            case enumGoogleAchivement.ach_Slime: achievementId = "YOUR_ACHIEVEMENT_ID_SLIME"; break;//드디어 첫 등장하는 슬라임.
            case enumGoogleAchivement.ach_Orc: achievementId = "YOUR_ACHIEVEMENT_ID_ORC"; break;//대망의 첫 동료였던 오크.
            case enumGoogleAchivement.ach_Dknight: achievementId = "YOUR_ACHIEVEMENT_ID_DARKKNIGHT"; break;//다크나이트는 어떻게 구해야했을까?
            case enumGoogleAchivement.ach_Mino: achievementId = "YOUR_ACHIEVEMENT_ID_MINOTAURO"; break;//우여곡절 끝에 얻은 미노타우로 용사.
            case enumGoogleAchivement.ach_100B: achievementId = "YOUR_ACHIEVEMENT_ID_100_BILLION"; break;//! 100 Billion B 때쯤 도착했는데~
            case enumGoogleAchivement.ach_500B: achievementId = "YOUR_ACHIEVEMENT_ID_500_BILLION"; break;//아직도 어려운 500B 52,000sec쯤.
            case enumGoogleAchivement.ach_1000B: achievementId = "YOUR_ACHIEVEMENT_ID_1000_BILLION"; break;//1T의 압박.
            case enumGoogleAchivement.ach_2500B: achievementId = "YOUR_ACHIEVEMENT_ID_2500_BILLION"; break;//이쯤 되면 이제 적수가 없다.
            case enumGoogleAchivement.ach_TwoHidden: achievementId = "YOUR_ACHIEVEMENT_ID_2_HIDDEN_HERO"; break;//처음 만나는 히든 용사. Easy
            case enumGoogleAchivement.ach_FourHidden: achievementId = "YOUR_ACHIEVEMENT_ID_4_HIDDEN_HERO"; break;//어색한 만남. Normal
        }
        // Nothing is reported until Awake has set instance.
        if(instance != null)
            instance.ReportProgress( achievementId, score);
    }

    static public void OnGoogleLeaderBoard(GAME_MODE mode, long best)
    {
        string highscoreId = string.Empty;
       
        // Only NORMAL and HITMODE map to a leaderboard id.
        switch (mode)
        {
            case GAME_MODE.NORMAL: highscoreId = "YOUR_LEADERBOARD_ID_STAGE_SCORE"; break;
            case GAME_MODE.HITMODE: highscoreId = "YOUR_LEADERBOARD_ID_HIT_MODE"; break;
        }

        if (instance != null)
            instance.ReportScore(highscoreId, best);
    }

    public void ReportProgress(string achievementId, double progress)
    {
        // Without a signed-in user the progress is dropped, not queued.
        if (Social.localUser.authenticated)
            Social.ReportProgress(achievementId, progress, HandleProgressReported);
    }

    void HandleProgressReported(bool success)
    {

    }

    public void ReportScore(string leaderboardId, long score)
    {
        // Social.ReportScore takes the score before the id, the reverse of this method's
        // parameters.
        if (Social.localUser.authenticated)
            Social.ReportScore(score, leaderboardId, HandleScoreReported);
    }

    public void HandleScoreReported(bool success)
    {
    }
}
