using UnityEngine;

public class AchievementRarity : ScriptableObject
{
    /// <summary>
    /// Index of the gem that shows this rarity.
    /// </summary>
    public int RarityInt;
    public int GoldReward;
    public Color RewardColor = Color.white;
}
