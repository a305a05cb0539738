/*
 * Shows an achievement's title and description in this panel and hides the achievement logo object
 * while the panel is open. Closing the panel reverses both steps. AchievementMenuItem opens it on
 * pointer press and closes it on release.
 */
using TMPro;
using UnityEngine;

public class AchievementDescription : MonoBehaviour
{
    [SerializeField] GameObject achievementLogo;
    [SerializeField] TextMeshProUGUI achievementTitle;
    [SerializeField] TextMeshProUGUI achievementDescription;

    public void EnableDescription(Achievement achievement)
    {
        gameObject.SetActive(true);
        achievementLogo.SetActive(false);
        achievementTitle.text = achievement.AchievementData.AchievementTitle;
        achievementDescription.text = achievement.AchievementData.AchievementDescription;
    }

    public void DisableDescription()
    {
        gameObject.SetActive(false);
        achievementLogo.SetActive(true);
    }
}
