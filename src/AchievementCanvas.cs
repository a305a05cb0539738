/*
 * Forwards each unlocked achievement's data to the assigned view, subscribing to the static unlock
 * event only while this component is enabled, so a disabled canvas shows nothing.
 */
using UnityEngine;

public class AchievementCanvas : MonoBehaviour
{
    [SerializeField] private AchievementView achievementView;

    private void OnEnable()
    {
        Achievement.OnAchievementUnlocked += ShowAchievementUnlocked;
    }

    private void OnDisable()
    {
        Achievement.OnAchievementUnlocked -= ShowAchievementUnlocked;
    }

    private void ShowAchievementUnlocked(Achievement unlockedAchievement)
    {
        achievementView.ShowAchievement(unlockedAchievement.AchievementData);
    }
}
