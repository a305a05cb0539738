using UnityEngine;

public class AchievementData : ScriptableObject
{
    public AchievementType AchievementType;
    public string AchievementTitle;
    public string AchievementDescription;
    public AchievementRarity AchievementRarity;
    public string PlayServicesId;
    /// <summary>
    /// How many times the achievement's event must happen to unlock it.
    /// </summary>
    public int CountToComplete = 1;
}
