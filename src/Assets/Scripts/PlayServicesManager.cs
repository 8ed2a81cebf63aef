using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

/// <summary>
/// Singleton for Play Games sign-in, achievements and leaderboards; instance is whichever object
/// ran Awake last.
/// </summary>
public class PlayServicesManager : MonoBehaviour
{
    public static PlayServicesManager instance;
    public bool isSignInGPS;
    void Awake()
    {

        instance = this;

    }


    void Start()
    {




        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
           .Build();

        PlayGamesPlatform.DebugLogEnabled = true;

        // Activate makes Play Games the Social platform, so the Social calls below go to it.
        PlayGamesPlatform.Activate();


        if (!isSignInGPS)
        {

            SignIn();
        }

    }

    public void SignIn()
    {
        // isSignInGPS is set to true inside the callback, whatever success holds.
        Social.localUser.Authenticate((bool success) =>
        {
           
            isSignInGPS = true;

        });
    }

    public void UnlockAchievement(string id)
    {
        // 100 reports the achievement as fully complete.
        Social.ReportProgress(id, 100, (bool success) => {


        });
    }

    // manually increment achievement (achievenents that has number of steps) {Meaning that Achievements is separated by steps that needs to be completed}
    public void IncrementAchievement(string id, int stepToIncrement)
    {
        // Adds stepToIncrement steps to an incremental achievement.
        PlayGamesPlatform.Instance.IncrementAchievement(id, stepToIncrement, (bool success) => {

        });
    }


    public void ShowAchievementsUI()
    {
        Social.ShowAchievementsUI();

    }

    // add score to the leader board
    public void AddScoreToLeaderboard(string leaderboardId, long score)
    {
        Social.ReportScore(score, leaderboardId, (bool success) => {
          
        });
    }

    // show the leaderboard UI
    public void ShowLeaderboardsUI()
    {
        // When signed out, sign-in is started and the board is requested straight away, without
        // waiting for the callback.
        if (isSignInGPS == false)
        {
            SignIn();

            Social.ShowLeaderboardUI();


        }
        else
        {

            Social.ShowLeaderboardUI();
        }
       }
    // Update is called once per frame
    void Update()
    {

    }
}
