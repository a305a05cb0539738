// Stand-ins for Unity's service front ends: UnityEngine.Social with UnityEngine.SocialPlatforms (a
// platform such as Play Games plugs in), UnityEngine.Analytics (events are printed) and
// UnityEngine.Advertisements (an ad service: a shown ad is printed and finishes).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    /// <summary>
    /// Forwards to the active platform. With none activated the local user never signs in and
    /// nothing is reported.
    /// </summary>
    public static class Social
    {
        private class NoPlatform : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser => this;
            public bool authenticated => false;
            public void Authenticate(Action<bool> callback) => callback(false);
            public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback(false);
            public void ReportScore(long score, string board, Action<bool> callback) => callback(false);
            public void ShowAchievementsUI() { }
            public void ShowLeaderboardUI() { }
        }

        private static ISocialPlatform active;

        public static ISocialPlatform Active { get { return active ?? (active = new NoPlatform()); } set { active = value; } }
        public static ILocalUser localUser => Active.localUser;

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) =>
            Active.ReportProgress(achievementID, progress, callback);

        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}

namespace UnityEngine.Analytics
{
    public enum AdvertisingNetwork
    {
        None,
        UnityAds
    }

    public static class AnalyticsEvent
    {
        public static void AchievementUnlocked(string achievementId) => Engine.Print("analytics: achievement_unlocked " + achievementId);
        public static void LevelUp(int newLevel) => Engine.Print("analytics: level_up " + newLevel);
        public static void AdOffer(bool rewarded, AdvertisingNetwork network) => Engine.Print("analytics: ad_offer rewarded=" + rewarded + " " + network);
        public static void AdComplete(bool rewarded, AdvertisingNetwork network) => Engine.Print("analytics: ad_complete rewarded=" + rewarded + " " + network);
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    /// <summary>
    /// Ready once initialized; a shown ad plays to its end at once.
    /// </summary>
    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId)
        {
            isInitialized = true;
            Engine.Print("ads: initialized " + gameId);
        }

        /// <summary>
        /// The placement id is ignored, so any placement counts as ready once Initialize has run.
        /// Unity reports readiness for each placement separately.
        /// </summary>
        public static bool IsReady(string placementId) => isInitialized;

        public static void Show(string placementId, ShowOptions options)
        {
            Engine.Print("ads: showing " + placementId);
            options?.resultCallback?.Invoke(isInitialized ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
