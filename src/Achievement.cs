using System;
using UnityEngine;

/// <summary>
/// One achievement's progress. The counter and the claimed flag are kept in PlayerPrefs under the
/// achievement's type, so progress survives a restart.
/// </summary>
[Serializable]
public class Achievement
{
    [SerializeField] private AchievementData achievementData;

    private int counter;
    private bool claimed;

    public static event Action<Achievement> OnAchievementUnlocked;

    public AchievementData AchievementData => achievementData;

    private string CounterKey => achievementData.AchievementType.ToString();
    private string ClaimedKey => achievementData.AchievementType + "Claimed";

    public void LoadPlayerPref()
    {
        counter = PlayerPrefs.GetInt(CounterKey);
        claimed = PlayerPrefs.GetInt(ClaimedKey) == 1;
    }

    /// <summary>
    /// Counting stops once completed, so the unlock event is raised only once.
    /// </summary>
    public void IncreaseCounter()
    {
        if (IsCompleted())
            return;

        counter++;
        PlayerPrefs.SetInt(CounterKey, counter);

        if (IsCompleted())
            OnAchievementUnlocked?.Invoke(this);
    }

    public bool IsCompleted()
    {
        return counter >= achievementData.CountToComplete;
    }

    public bool IsClaimed()
    {
        return claimed;
    }

    public void ClaimReward()
    {
        claimed = true;
        PlayerPrefs.SetInt(ClaimedKey, 1);
    }
}
