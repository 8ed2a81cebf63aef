// The jobs of the main menu (shared/JOBS.md 1–8) and the rules they rest on.
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Opens the main menu through the inherited Run and checks what its buttons and keys change: the
/// menu texts, the scene loaded, the values kept in PlayerPrefs and the lines logged by the ad and
/// Play Games services. Values a test relies on are written to PlayerPrefs before the first Run, so
/// the menu reads them when it opens. Scene build indices identify the loaded mode: 0 is the menu,
/// and 1 to 5 follow the order of the start buttons.
/// </summary>
public class MenuTests : GameTest
{
    [Fact]
    public void OpeningTheMenuShowsGemsBestScoresAndSnalesAndReportsTheBest()
    {
        PlayerPrefs.SetInt("gems", 7);
        PlayerPrefs.SetInt("snales", 2);
        PlayerPrefs.SetInt("bestScoreLava", 12);
        PlayerPrefs.SetInt("bestScoreWood", 30);
        Run();
        Assert.Equal("7", Text("gemstxt"));
        Assert.Equal("2", Text("snalesTxt"));
        Assert.Equal("12", Text("bestScoreTextLava"));
        Assert.Equal("30", Text("bestScoreTextWood"));
        // The reported 30 is Wood's best, the larger of the two stored bests, 12 and 30.
        PlayGamesPlatform.Instance.ShowLeaderboardUI();
        Assert.Contains("leaderboards: YOUR_LEADERBOARD_ID 30", Output);
    }

    [Fact]
    public void EachStartButtonShowsAnAdAndLoadsItsMode()
    {
        var buttons = new[] { "ClassicStartBtn", "LavaStartBtn", "WoodStartBtn", "SnowStartBtn", "StarryNightStartBtn" };
        for (int i = 0; i < buttons.Length; i++)
        {
            Run("click " + buttons[i]);
            Assert.Equal(i + 1, Scene);
            Run("click MainMenuBtn");
            Assert.Equal(0, Scene);
        }
        // Five round trips log five interstitials, one per mode.
        Assert.Equal(5, Output.Split("[AdMob] interstitial").Length - 1);
    }

    [Fact]
    public void UnlockingPaysTheGemsAndTheLockStaysGone()
    {
        // 250 gems less Snow's price leave 50, so the unlock costs 200. The lock stays gone after
        // a game and a return to the menu.
        PlayerPrefs.SetInt("gems", 250);
        Run("click UnlockSnowBtn");
        Assert.Null(Find("LockSnow"));
        Assert.Equal(50, PlayerPrefs.GetInt("gems"));
        Assert.Equal("50", Text("gemstxt"));
        Run("click LavaStartBtn", "click MainMenuBtn");
        Assert.Null(Find("LockSnow"));
        Assert.NotNull(Find("LockLava"));
    }

    [Fact]
    public void AnUnlockWithTooFewGemsPaysNothingAndTurnsThePriceRed()
    {
        PlayerPrefs.SetInt("gems", 1200);
        // Lava's unlock takes 1200 down to 201, so it costs 999. The 201 left is too few for
        // Night, so nothing is paid and nightU stays 0.
        Run("click UnlockLavaBtn", "click UnlockNightBtn");
        Assert.Equal(201, PlayerPrefs.GetInt("gems"));
        Assert.NotNull(Find("LockStarryNight"));
        Assert.Equal(new Color(1, 0.15f, 0), Find("nightTxt").GetComponent<Text>().color);
        Assert.Equal(0, PlayerPrefs.GetInt("nightU"));
    }

    [Fact]
    public void ThePlayersNameIsKeptAndShownInTheMenuTheQuitQuestionAndTheGame()
    {
        Run();
        Assert.Equal("Enter Name", Text("usrName"));
        // Changing the text saves the name as typed so far.
        Run("click EditBtn", "type Ada", "click OnValueChangeedTxt");
        Assert.Equal("Ada", PlayerPrefs.GetString("UserName"));
        // OnEntry updates the label. Escape then opens the quit question with the name in it.
        Run("type Ada Lovelace", "click OnEntry", "key Escape");
        Assert.Equal("Ada Lovelace", Text("usrName"));
        Assert.Equal("Ada Lovelace , quit Helix King?", Text("quitText"));
        Run("click SnowStartBtn");
        Assert.Equal("Ada Lovelace", Text("userNameText"));
    }

    [Fact]
    public void TheBackKeyClosesTheBallPanelElseTogglesTheQuitPanel()
    {
        // With the ball panel open, Escape closes only that panel. Later presses open and then
        // close the quit panel.
        Run("click BallSelectionBtn", "key Escape");
        Assert.Null(Find("ballsSelectionPanel"));
        Assert.Null(Find("quitPanel"));
        Run("key Escape");
        Assert.NotNull(Find("quitPanel"));
        Run("key Escape");
        Assert.Null(Find("quitPanel"));
    }

    [Fact]
    public void PanelsOpenAndTheChosenBallPlaysInEveryMode()
    {
        Run("click FbBtn", "click GPSBtn", "click BallSelectionBtn");
        Assert.NotNull(Find("fbPanel"));
        Assert.NotNull(Find("GPSPanel"));
        Assert.NotNull(Find("ballsSelectionPanel"));
        // Ball 3 replaces the default ball in Lava and again in Classic.
        Run("click BallSelectBtn 3", "click LavaStartBtn");
        Assert.Equal("Player3", Ball.name);
        Assert.Null(Find("defPlayer"));
        Run("click MainMenuBtn", "click ClassicStartBtn");
        Assert.Equal("Player3", Ball.name);
    }

    [Fact]
    public void ARewardedVideoGivesOneSnale()
    {
        PlayerPrefs.SetInt("snales", 1);
        // One rewarded video raises the snales from 1 to 2 and updates the shown count.
        Run("click showRewardVideoAd");
        Assert.Contains("[Unity Ads] video rewardedVideo played to its end", Output);
        Assert.Equal(2, PlayerPrefs.GetInt("snales"));
        Assert.Equal("2", Text("snalesTxt"));
    }

    [Fact]
    public void PlayGamesButtonsShowWhatWasReported()
    {
        PlayerPrefs.SetInt("bestScoreSnow", 9);
        // Increments add up, so steps of 2 and then 3 are reported as 5. An unlocked achievement
        // is reported as 100.
        Run("click UnlockAchievement first_fall", "click IncrementAchievement steps 2", "click IncrementAchievement steps 3",
            "click ShowLeaderboard", "click ShowAchievements");
        Assert.Contains("[Play Games] leaderboards: YOUR_LEADERBOARD_ID 9", Output);
        Assert.Contains("[Play Games] achievements: first_fall 100, steps 5", Output);
    }
}
