// Stand-in for the Google Play Games plug-in (a sign-in service): activating it makes it Social's
// platform; the local user signs in, and reports and the Play Games screens are printed. The
// remaining types are the empty declarations src/Com/.../PlayGamesPluginGPGS.cs refers to.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            /// <summary>
            /// Sign-in here succeeds at once and always reports true, whereas the real plug-in goes
            /// through Google Play sign-in, which can fail.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Engine.Print("play games: signed in");
                callback(true);
            }
        }

        private readonly LocalUser user = new LocalUser();

        public static PlayGamesPlatform Instance { get; private set; }

        public ILocalUser localUser => user;

        /// <summary>
        /// The configuration is ignored in this stub; the real plug-in builds its client from it.
        /// </summary>
        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
        {
            Instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            if (Instance == null)
                Instance = new PlayGamesPlatform();
            Social.Active = Instance;
            return Instance;
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Engine.Print("play games: achievement " + achievementID + " progress " + progress);
            // Nothing is sent; the callback only reflects whether the local user has signed in.
            callback(user.authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Engine.Print("play games: score " + score + " to " + board);
            callback(user.authenticated);
        }

        public void ShowAchievementsUI() => Engine.Print("play games: achievements UI");

        public void ShowLeaderboardUI() => Engine.Print("play games: leaderboard UI");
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

    public enum ResponseStatus { }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation { }

    public class TurnBasedMatch { }
}

namespace GooglePlayGames.BasicApi.Nearby
{
    public struct EndpointDetails { }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public struct SavedGameMetadataUpdate { }
}

namespace GooglePlayGames.BasicApi.Video
{
    public class VideoCapabilities { }

    public class VideoCaptureState { }
}

namespace GooglePlayGames.Native.PInvoke
{
    internal static class Placeholder { }
}

namespace GooglePlayGames.OurUtils
{
    internal static class Placeholder { }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }

    public class PendingResult<R> { }

    public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats { }

    public class Stats_LoadPlayerStatsResultObject { }
}
