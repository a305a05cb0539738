/*
 * Forwards level-ups, achievement unlocks, ad prompts and finished ads to Unity Analytics from a
 * single instance that survives scene loads. Only the instance that claims the static slot
 * subscribes, in Start, and it unsubscribes in OnDestroy. A duplicate destroys itself before
 * subscribing, so its OnDestroy removals have nothing to undo.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class TableDragonAnalytics : MonoBehaviour
{
    public static TableDragonAnalytics instance;

    private void Start()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);

        LevelController.OnLevelUp += LevelUpEvent;
        Achievement.OnAchievementUnlocked += AchievementUnlockedEvent;
        AdController.OnShowPrompt += ShowAdPromptEvent;
        UnityAdsPlacement.OnAdFinished += AdFinishedEvent;
    }

    private void OnDestroy()
    {
        LevelController.OnLevelUp -= LevelUpEvent;
        Achievement.OnAchievementUnlocked -= AchievementUnlockedEvent;
        AdController.OnShowPrompt -= ShowAdPromptEvent;
        UnityAdsPlacement.OnAdFinished -= AdFinishedEvent;
    }

    private void AchievementUnlockedEvent(Achievement achievement)
    {
        // The achievement's title is reported as the unlock identifier.
        AnalyticsEvent.AchievementUnlocked(achievement.AchievementData.AchievementTitle);
    }

    private void LevelUpEvent(int level)
    {
        AnalyticsEvent.LevelUp(level);
    }

    /// <summary>
    /// Both ad events name Unity Ads as the network and pass true as their first argument.
    /// </summary>
    private void ShowAdPromptEvent()
    {
        AnalyticsEvent.AdOffer(true, AdvertisingNetwork.UnityAds);
    }

    private void AdFinishedEvent()
    {
        AnalyticsEvent.AdComplete(true, AdvertisingNetwork.UnityAds);
    }
}
