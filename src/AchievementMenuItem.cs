/*
 * Shows one achievement as a gem chosen by its rarity, dimmed until the achievement is claimed.
 * The shared description panel stays open only while the item is held down.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class AchievementMenuItem : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField] List<UnityEngine.UI.Image> gems = new List<UnityEngine.UI.Image>();

    [Header("Debug")]
    [SerializeField] Achievement achievement;

    [SerializeField] AchievementDescription achievementDescription;

    public void Initialize(Achievement achievement, AchievementDescription achievementDescription)
    {
        this.achievementDescription = achievementDescription;
        this.achievement = achievement;
        ShowProperGem();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        achievementDescription.EnableDescription(achievement);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        achievementDescription.DisableDescription();
    }

    void ShowProperGem()
    {
        foreach (var gem in gems)
        {
            gem.gameObject.SetActive(false);
        }

        // RarityInt is used directly as an index into gems, so the list must be ordered by rarity
        // and hold an entry for every rarity value; for example, rarity 2 shows the third gem.
        var achievementRarity = achievement.AchievementData.AchievementRarity.RarityInt;

        gems[achievementRarity].gameObject.SetActive(true);

        if (!achievement.IsClaimed())
        {
            // An alpha of 50 out of 255 leaves unclaimed gems at about a fifth of full opacity,
            // while claimed gems keep the image's own colour.
            gems[achievementRarity].color = new Color32(255, 255, 255, 50);
        }
    }
}
