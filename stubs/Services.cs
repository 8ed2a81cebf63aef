// Plain stand-ins for the ad and sign-in services that the scripts call, not the makers' code: Unity Ads
// (UnityEngine.Advertisements), AdMob (GoogleMobileAds.Api), Google Play Games (GooglePlayGames) and Unity's Social
// API. Each prints on standard output what a player would see.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>
        /// Always true here, unlike Unity Ads, where a placement is not ready until its ad has
        /// loaded.
        /// </summary>
        public static bool IsReady(string placementId) => true;

        // Plays the video to its end.
        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("[Unity Ads] video " + placementId + " played to its end");
            // Always reports Finished, unlike Unity Ads, which can also report a skipped or failed
            // video.
            options.resultCallback(ShowResult.Finished);
        }
    }
}

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        int? readyFrame;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        // The ad arrives, as over the network, once the frame that is running or the next one ends; a destroyed ad never does.
        public void LoadAd(AdRequest request) => readyFrame = Engine.framesEnded + 1;
        public bool IsLoaded() => readyFrame <= Engine.framesEnded;
        public void Destroy() => readyFrame = null;

        // An ad is shown once: it is spent.
        public void Show()
        {
            if (!IsLoaded()) return;
            Console.WriteLine("[AdMob] interstitial " + adUnitId + " shown");
            readyFrame = null;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    // The scripts name this namespace and use nothing from it.
    public class Placeholder { }
}

namespace UnityEngine.Networking
{
    // The scripts name this namespace and use nothing from it.
    public class Placeholder { }
}

namespace UnityEngine
{
    // Hands each call to the active platform.
    public static class Social
    {
        public static ISocialPlatform Active;
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    // Keeps each leaderboard's best score and each achievement's progress while signed in.
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance { get; internal set; } = new PlayGamesPlatform();
        public static bool DebugLogEnabled { get; set; }

        readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        bool signedIn;

        public static void Activate() => Social.Active = Instance;

        public ILocalUser localUser => this;

        public void Authenticate(Action<bool> callback)
        {
            // Sign-in always succeeds here, unlike Google Play Games, where it can fail or be
            // declined.
            signedIn = true;
            Console.WriteLine("[Play Games] signed in");
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (signedIn) scores[board] = Math.Max(score, scores.GetValueOrDefault(board));
            callback(signedIn);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (signedIn) achievements[achievementID] = progress;
            callback(signedIn);
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            if (signedIn) achievements[achievementID] = achievements.GetValueOrDefault(achievementID) + steps;
            callback(signedIn);
        }

        public void ShowLeaderboardUI() =>
            Console.WriteLine("[Play Games] leaderboards: " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value)));

        public void ShowAchievementsUI() =>
            Console.WriteLine("[Play Games] achievements: " + string.Join(", ", achievements.Select(a => a.Key + " " + a.Value)));
    }
}
