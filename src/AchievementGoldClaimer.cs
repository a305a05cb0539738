/*
 * Pays out gold for achievements that are completed but not yet claimed. Start sweeps every
 * achievement from AchievementsController once, and while enabled the OnAchievementUnlocked
 * subscription catches newly unlocked ones. Both paths go through TryToClaimReward.
 */
using UnityEngine;


public class AchievementGoldClaimer : MonoBehaviour
{
    [SerializeField]
    private GoldController goldController;
    // Start is called before the first frame update
    void Start()
    {
        TryToClaimAchievements();
    }

    private void OnEnable()
    {
        Achievement.OnAchievementUnlocked += TryToClaimReward;
    }
    private void OnDisable()
    {
        Achievement.OnAchievementUnlocked -= TryToClaimReward;
    }

    private void TryToClaimAchievements()
    {
        foreach(Achievement achievement in AchievementsController.instance.GetAllAchievements())
        {
            TryToClaimReward(achievement);
        }
    }

    private void TryToClaimReward(Achievement achievement)
    {
        // The IsClaimed check keeps a reward from being paid twice when the Start sweep and the
        // unlock event both see the same achievement.
        if (achievement.IsClaimed() == false && achievement.IsCompleted() == true)
        {
            Debug.Log("Claiming " + achievement.AchievementData.AchievementTitle);
            // Marks the achievement claimed before the gold is added. The amount comes from the
            // rarity of the achievement's data.
            achievement.ClaimReward();
            goldController.AddGold(achievement.AchievementData.AchievementRarity.GoldReward);
        }
    }
}
