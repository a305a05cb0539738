/*
 * Connects the game to Google Play Games. On Start it configures and activates the platform and
 * signs in again automatically after an earlier success. It opens the achievements or leaderboard
 * screens when the menus raise their events. Unlocked achievements and hoarded-treasure totals are
 * reported only while a user is signed in. When usePlayServices is off, no handlers are added and
 * Start does nothing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GooglePlayController : MonoBehaviour
{
    public static GooglePlayController instance;

    /// <summary>
    /// The presence of this PlayerPrefs key, not its value, marks that a sign-in has succeeded
    /// before.
    /// </summary>
    readonly string googlePlayAuthName = "gpsAuthenticated";
    readonly string leaderboardId = GPGSIds.leaderboard_leaderboard;

    [SerializeField] bool usePlayServices = true;

    private void OnEnable()
    {
        if (!usePlayServices) { return; }

        // Handlers run in the order added: login is requested first. Sign-in answers later, so a
        // screen asked for before it is done opens from its own sign-in callback.
        AchievementMenu.OnActivate += TryToLogIn;
        AchievementMenu.OnActivate += TryToShowAchievements;
        TreasureExplanation.OnOpenLeaderboards += TryToLogIn;
        TreasureExplanation.OnOpenLeaderboards += TryToShowLeaderboard;
        Achievement.OnAchievementUnlocked += UnlockAchievement;
        TreasuresController.OnTreasureHoardedUpdate += SaveScore;
    }

    private void OnDisable()
    {
        // This runs even when usePlayServices is off, because removing a handler that was never
        // added does nothing.
        AchievementMenu.OnActivate -= TryToLogIn;
        AchievementMenu.OnActivate -= TryToShowAchievements; ;
        TreasureExplanation.OnOpenLeaderboards -= TryToLogIn;
        TreasureExplanation.OnOpenLeaderboards -= TryToShowLeaderboard; ;
        Achievement.OnAchievementUnlocked -= UnlockAchievement; ;
        TreasuresController.OnTreasureHoardedUpdate -= SaveScore; ;
    }

    void Start()
    {
        if (!usePlayServices) { return; }

        SetThisInstance();
        ConfigPlayServices();
        TryToLoginAutomatically();
    }

    void SetThisInstance()
    {
        // A second copy destroys its own object, while the first becomes the shared instance and
        // survives scene loads.
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    void ConfigPlayServices()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        // Activating makes Play Games the platform behind the Social API calls in this class.
        PlayGamesPlatform.Activate();
    }

    void TryToLoginAutomatically()
    {
        if (PlayerPrefs.HasKey(googlePlayAuthName))
        {
            TryToLogIn();
        }
    }

    public void TryToLogIn()
    {
        if (!usePlayServices) { return; }

        // Only success is recorded. A failure leaves PlayerPrefs untouched, so an earlier success
        // still triggers an automatic sign-in at the next launch.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                PlayerPrefs.SetInt(googlePlayAuthName, 1);
            }
        });
    }

    public void TryToShowLeaderboard()
    {
        if (!Social.localUser.authenticated)
        {
            // When no user is signed in, the leaderboard opens only from the sign-in callback, and
            // only if sign-in succeeds.
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    StartCoroutine(ShowLeaderboardAsync());
                }
            });
            return;
        }

        StartCoroutine(ShowLeaderboardAsync());
    }

    IEnumerator ShowLeaderboardAsync()
    {
        yield return new WaitForSeconds(1f);

        Social.ShowLeaderboardUI();

        // After the leaderboard is shown, every completed achievement is reported again, so
        // unlocks earned while signed out still reach the service.
        foreach (var achievement in AchievementsController.instance.GetAllAchievements())
        {
            if (achievement.IsCompleted())
            {
                UnlockAchievement(achievement);
            }
        }
    }

    public void TryToShowAchievements()
    {
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Social.ShowAchievementsUI();
                }
            });
            return;
        }

        Social.ShowAchievementsUI();
    }

    void UnlockAchievement(Achievement achievement)
    {
        // Unlocks earned while signed out are dropped here; ShowLeaderboardAsync reports them
        // later.
        if (!Social.localUser.authenticated)
        {
            return;
        }

        // Reporting 100 percent progress marks the achievement as fully unlocked, and the result
        // callback is ignored.
        Social.ReportProgress(achievement.AchievementData.PlayServicesId, 100f, (bool success) =>
        {
        });
    }

    void SaveScore(int newScore)
    {
        // Scores sent while signed out are neither kept nor retried.
        if (!Social.localUser.authenticated)
        {
            return;
        }

        Social.ReportScore(newScore, leaderboardId, (bool success) =>
        {
        });
    }
}
