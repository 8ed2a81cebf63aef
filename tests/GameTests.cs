// The jobs of a game (shared/JOBS.md 9–21) and the rules they rest on.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives a whole game through text commands and checks what the game left behind: the objects
/// found by name, the texts they show, PlayerPrefs values and the lines logged by the ad and Play
/// Games services. Commands go through the inherited Run, which opens the main menu first. A test
/// starts a mode by clicking its start button, then uses "hit" for collisions, "wait" to advance
/// time, and "key", "touch" and "type" for input. Waits within one test add up, so later checks see
/// the sum of all earlier waits. Each test begins from an empty PlayerPrefs file and a reset
/// engine, so any preset value is written by the test itself.
/// </summary>
public class GameTests : GameTest
{
    /// <summary>
    /// Splitting the whole output on the marker gives one piece more than it has occurrences, so
    /// two interstitials give three pieces and a count of 2. The count covers every ad since the
    /// test began, including the one logged when the mode started.
    /// </summary>
    int Ads => Output.Split("[AdMob] interstitial").Length - 1;
    /// <summary>
    /// The ball is looked up by tag on each access. Every test that reads this starts Lava or Snow
    /// mode.
    /// </summary>
    static PlayerScript Script => Ball.GetComponent<PlayerScript>();

    [Fact]
    public void TheBallBouncesOnAPlatformAtMostOnceInHalfASecond()
    {
        Run("click LavaStartBtn", "hit Platform");
        var body = Ball.GetComponent<Rigidbody>();
        Assert.True(body.velocity.y > 0);
        Assert.True(Script.audS[0].isPlaying);
        // A second hit with no time passed must not lift the ball again.
        Run("hit Platform");
        Assert.True(body.velocity.y <= 0);
        // Exactly half a second is enough for the guard to let the next bounce through.
        Run("wait 0.5", "hit Platform");
        Assert.True(body.velocity.y > 0);
    }

    [Fact]
    public void PassingALevelScoresPlaysItsAnimationGrowsTheTowerAndBeatsTheBest()
    {
        // The stored best of 1 makes the first pass only a tie, so no crown appears. The second
        // pass reaches 2, beats the best and shows the crown.
        PlayerPrefs.SetInt("bestScoreLava", 1);
        Run("click LavaStartBtn");
        // The level is captured before the hit because the passed level is removed from the scene
        // one second later.
        var level = Find("Edge").transform.parent.gameObject;
        Run("hit Edge");
        Assert.Equal("1", Text("scoreText"));
        Assert.Equal("+1", Text("+1(Clone)"));
        Assert.Equal("Pass", level.GetComponent<Animator>().trigger);
        Assert.Equal(4, Count("Helix(Clone)"));
        Assert.Null(Find("crown"));
        Run("wait 1");
        Assert.DoesNotContain(level, Commands.Objects());
        Run("hit Edge");
        Assert.Equal("2", Text("scoreText"));
        Assert.NotNull(Find("crown"));
    }

    [Fact]
    public void TwoCountersAndABreakScoreItsNumGrowALevelAndResetTheCounter()
    {
        // The break scores the counter's value: two counters make +2.
        Run("click SnowStartBtn", "hit Counter", "hit Counter", "hit Break");
        Assert.Equal("2", Text("scoreText"));
        Assert.Equal("+2", Text("+2(Clone)"));
        Assert.Equal(0, Script.counter);
        Assert.Equal(4, Count("Helix(Clone)"));
    }

    [Fact]
    public void TheCounterWrapsAfterThreeSoABreakThenScoresNothing()
    {
        // The third counter wraps the count back to 0. The break then adds 0 and the tower keeps
        // its three levels.
        Run("click SnowStartBtn", "hit Counter", "hit Counter", "hit Counter");
        Assert.Equal(0, Script.counter);
        Run("hit Break");
        Assert.Equal("0", Text("scoreText"));
        Assert.Equal(3, Count("Helix(Clone)"));
    }

    [Fact]
    public void AGemCountsAndLeavesAStar()
    {
        Run("click WoodStartBtn", "hit Gem");
        Assert.Equal("1", Text("gemsText"));
        Assert.Equal(1, Count("Star(Clone)"));
        Assert.Equal(2, Count("Gem"));
    }

    [Fact]
    public void DeathSavesTheBestAndGemsClearsTheGainsAndCountsDown()
    {
        // Five stored gems plus the one collected in the run give 6 after death. Snow's best was
        // unset and read as 0, so the score of 1 beats it and shows newH.
        PlayerPrefs.SetInt("gems", 5);
        Run("click SnowStartBtn", "hit Edge", "hit Gem", "hit Danger");
        Assert.True(Script.audS[1].isPlaying);
        Assert.NotNull(Find("newH"));
        Assert.Equal("1", Text("scoreTextDeath"));
        Assert.Equal(1, PlayerPrefs.GetInt("bestScoreSnow"));
        Assert.Equal(6, PlayerPrefs.GetInt("gems"));
        Assert.Equal(0, Count("+1(Clone)"));
        // Waiting 10.1 seconds is enough for the countdown to end and the failed panel to take its
        // place.
        Run("wait 10.1");
        Assert.NotNull(Find("LevelFailedFinishPanelF"));
        Assert.Null(Find("Countdown"));
    }

    [Fact]
    public void ABestScoreIsSavedOnlyWhenBeatenAndOnlyForItsMode()
    {
        // Classic's stored best of 1 is only tied by a score of 1. After a restart, a score of 2
        // replaces it. Lava's best of 3 survives a score of 1. Wood was never written, so it reads
        // as 0.
        PlayerPrefs.SetInt("bestScoreClassic", 1);
        PlayerPrefs.SetInt("bestScoreLava", 3);
        Run("click ClassicStartBtn", "hit Edge", "hit Danger");
        Assert.Equal(1, PlayerPrefs.GetInt("bestScoreClassic"));
        Run("click RestartBtn", "hit Edge", "hit Edge", "hit Danger");
        Assert.Equal(2, PlayerPrefs.GetInt("bestScoreClassic"));
        Run("click MainMenuBtn", "click LavaStartBtn", "hit Edge", "hit Danger");
        Assert.Null(Find("newH"));
        Assert.Equal(3, PlayerPrefs.GetInt("bestScoreLava"));
        Assert.Equal(0, PlayerPrefs.GetInt("bestScoreWood"));
    }

    [Fact]
    public void TheDeathPanelResumesWithAVideoRestartsOrGoesToTheMenu()
    {
        // After the video, the resume countdown still shows 3 at 1.1 seconds, and it is gone by
        // 4.1 seconds with the speed back at 1500.
        Run("click LavaStartBtn", "hit Edge", "hit Danger", "click ResumeVideoBtn");
        Assert.Contains("[Unity Ads] video rewardedVideo played to its end", Output);
        Assert.Null(Find("DeathPanel"));
        Run("wait 1.1");
        Assert.Equal("3", Text("countTxt"));
        Run("wait 3");
        Assert.Null(Find("countTxt"));
        Assert.Equal(1500f, Script.speed);
        Run("hit Danger", "click RestartBtn");
        // Lava is build index 2, so a restart reloads the same scene with the score reset.
        Assert.Equal(2, Scene);
        Assert.Equal("0", Text("scoreText"));
        Assert.Equal(2, Ads);
        Run("hit Danger", "click MainMenuBtn");
        Assert.Equal(0, Scene);
    }

    [Theory]
    [InlineData("WoodStartBtn")]
    [InlineData("ClassicStartBtn")]
    public void PauseStopsTimeAndMusicAndResumeCountsBackInAtTheSameSpeed(string mode)
    {
        // Wood and Classic are used here. The ball in these modes may carry PlayerScriptDef
        // instead of PlayerScript, which is why Speed falls back to it. A wait of 30.1 seconds
        // reaches the first speed step, scale 1.1.
        Run("click " + mode, "wait 30.1", "click PauseBtn");
        var music = Find("GameController").GetComponent<AudioSource>();
        float Speed() => Ball.GetComponent<PlayerScript>()?.speed ?? Ball.GetComponent<PlayerScriptDef>().speed;
        Assert.Equal(0f, Time.timeScale);
        Assert.False(music.isPlaying);
        Assert.Equal(0f, Speed());
        Assert.Equal("play", Find("img").GetComponent<Image>().sprite.name);
        Run("click ResumeBtn");
        Assert.Equal(2, Ads);
        Assert.Null(Find("pausePanel"));
        Assert.True(music.isPlaying);
        // Resuming restores the step's scale of 1.1, not 1.
        Assert.Equal(1.1f, Time.timeScale);
        Run("wait 4.1");
        Assert.Equal(1500f, Speed());
        // Escape opens the pause panel, and a second Escape leaves the game paused until ResumeBtn
        // is clicked.
        Run("key Escape");
        Assert.NotNull(Find("pausePanel"));
        Assert.Equal(0f, Time.timeScale);
        Run("key Escape", "click ResumeBtn");
        Assert.Equal(1.1f, Time.timeScale);
    }

    [Fact]
    public void InterstitialsAreShownLoadedOrRequestedAnew()
    {
        // Two pause and resume cycles after the start leave the count at 2, and a third cycle
        // raises it to 3. So not every resume logs an interstitial.
        Run("click SnowStartBtn", "click PauseBtn", "click ResumeBtn", "click PauseBtn", "click ResumeBtn");
        Assert.Equal(2, Ads);
        Run("click PauseBtn", "click ResumeBtn");
        Assert.Equal(3, Ads);
    }

    [Fact]
    public void EachSpeedStepRaisesTheScoreIncrementWithItsCellSpeederAndBackground()
    {
        Run("click LavaStartBtn");
        var manager = Find("GameController").GetComponent<GameManager>();
        // The waits add up, so the steps are checked at 30.1, 84.7, 151.4, 228.4 and 314.2 seconds
        // into the run. The third and fourth steps share speeder2 and BgImg3 and differ only in
        // scale, increment and cell.
        var steps = new (string wait, float scale, int increment, string cell, string speeder, string background)[]
        {
            ("30.1", 1.1f, 1, "cell0", null, "BgImg1"), ("54.6", 1.2f, 2, "cell1", "speeder1", "BgImg2"),
            ("66.7", 1.3f, 3, "cell2", "speeder2", "BgImg3"), ("77", 1.4f, 4, "cell3", "speeder2", "BgImg3"),
            ("85.8", 1.6f, 5, "cell4", "speeder3", "BgImg4"),
        };
        foreach (var step in steps)
        {
            Run("wait " + step.wait);
            Assert.Equal(step.scale, Time.timeScale);
            Assert.Equal(step.increment, manager.scoreIncrement);
            // Exactly one of cell0 to cell5 may exist, and it must be the step's own cell.
            Assert.Equal(new[] { step.cell }, Enumerable.Range(0, 6).Select(i => "cell" + i).Where(n => Find(n) != null));
            // The first step has no speeder, so it checks that speeder1 is absent. Every other
            // step needs exactly one object of its speeder's name.
            Assert.Equal(step.speeder == null ? 0 : 1, Count(step.speeder ?? "speeder1"));
            Assert.NotNull(Find(step.background));
        }
        // At the last step the increment is 5, so a single pass from 0 scores 5.
        Run("hit Edge");
        Assert.Equal("5", Text("scoreText"));
        Assert.Equal("+5", Text("+5(Clone)"));
    }

    [Theory]
    [InlineData("SnowStartBtn")]
    [InlineData("ClassicStartBtn")]
    public void ASnaleSlowsTheGameForTenSeconds(string mode)
    {
        // At 85 seconds the game is on the 1.2 step. A snale spends one of the two stored, drops
        // the scale to 1 and hides speeder1. By 11.1 seconds later the scale is back at 1.2.
        PlayerPrefs.SetInt("snales", 2);
        Run("click " + mode, "wait 85", "click SnaleBtn");
        Assert.Equal(1, PlayerPrefs.GetInt("snales"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Find("speeder1"));
        Assert.NotNull(Find("snaleImgAnim"));
        Run("wait 11.1");
        Assert.Equal(1.2f, Time.timeScale);
        Assert.NotNull(Find("snaleImgGreen"));
        // The second snale spends the last one and still holds the scale at 1 eight seconds in.
        Run("wait 45", "click SnaleBtn", "wait 8");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheSnaleButtonTogglesNotAvailableBeforeNinetySecondsThenSnalesLow()
    {
        // Snales are never set here, so they read as 0. Before the wait the button toggles the
        // not-available panel on and off. After the wait it shows the snales-low panel instead,
        // and a second click hides it.
        Run("click StarryNightStartBtn", "click SnaleBtn");
        Assert.NotNull(Find("snaleBtnNotAvailPanel"));
        Run("click SnaleBtn", "wait 85", "click SnaleBtn");
        Assert.Null(Find("snaleBtnNotAvailPanel"));
        Assert.NotNull(Find("snalesLowPanel"));
        Run("click SnaleBtn");
        Assert.Null(Find("snalesLowPanel"));
    }

    [Fact]
    public void ADragTurnsTheTowerAndTheCameraFollowsTheBallDownNeverUp()
    {
        // A drag of 30 turns the tower away from identity.
        Run("click WoodStartBtn", "touch 30");
        Assert.NotEqual(Quaternion.identity, Find("Tower").transform.rotation);
        var camera = Find("Main Camera").transform;
        Run("wait 1");
        float low = camera.position.y;
        // After one second the camera sits 4 units above the ball, checked to three decimals.
        Assert.Equal(Ball.transform.position.y + 4, low, 3);
        // The bounce raises the ball, but the camera stays at its lowest height.
        Run("hit Platform", "wait 0.2");
        Assert.True(Ball.transform.position.y > low - 4);
        Assert.Equal(low, camera.position.y);
    }

    [Fact]
    public void ClassicShowsItsLevelsAddsASegmentOnceAndFinishLoadsTheNextScene()
    {
        // Classic shows level 1 as current and 2 as next, and starts with five levels.
        Run("click ClassicStartBtn");
        Assert.Equal("1", Text("p_C"));
        Assert.Equal("2", Text("p_N"));
        Assert.Equal(5, Count("Helix(Clone)"));
        Run("hit Edge");
        Assert.Equal("1", Text("scoreText"));
        // A second SegmentEnd adds no further segment.
        Run("hit SegmentEnd", "hit SegmentEnd");
        Assert.Equal(1, Count("Segment(Clone)"));
        Assert.Equal("segment background", Find("bgImg").GetComponent<Image>().sprite.name);
        Run("hit Finish");
        // Finish loads build index 2, the scene after Classic's index 1.
        Assert.Equal(2, Scene);
    }

    [Fact]
    public void WoodsSegmentTriggerAddsOneSegmentHoweverOftenItIsMet()
    {
        Run("click WoodStartBtn", "hit SegmentEnd", "hit SegmentEnd", "hit SegmentEnd");
        Assert.Equal(1, Count("Segment(Clone)"));
    }

    [Fact]
    public void EffectsComeAndGo()
    {
        // These checks run on the main menu, after five seconds of waiting.
        Run("wait 5");
        Assert.Equal(3, Count("Balloon(Clone)"));
        Assert.True(Find("Balloon(Clone)").transform.position.y > 0);
        Assert.Equal(2, Count("Flake(Clone)"));
        Assert.NotEqual(Quaternion.identity, Find("MenuBall").transform.rotation);
        Run("click StarryNightStartBtn");
        Assert.Equal("Grow", Find("Helix(Clone)").GetComponent<Animator>().trigger);
        Assert.NotNull(Find("Hint"));
        var stars = new[] { "star1", "star2", "star3" };
        // The waits add up to 2.1, 3.1, 4.1 and 6.1 seconds. At those times one star is shown, the
        // hint is gone, no star is shown, and then one star is shown again.
        Run("wait 2.1");
        Assert.Single(stars, n => Find(n) != null);
        Run("wait 1");
        Assert.Null(Find("Hint"));
        Run("wait 1");
        Assert.All(stars, n => Assert.Null(Find(n)));
        Run("wait 2");
        Assert.Single(stars, n => Find(n) != null);
    }
}
