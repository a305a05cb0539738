/*
 * Shows an achievement pop-up: ShowAchievement resets and restarts the pop-up animation, then
 * fills the background colour, gem icon and title from the data. Animation-driven callbacks then
 * take over: PopUpAnimationEnded starts the title fade-in and HideAnimationEnded deactivates the
 * object. Meanwhile Update plays the hide animation once the configured delay has passed.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AchievementView : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI achievementTitleText;
    [SerializeField] private Image backgroundImage;
    [SerializeField] private List<GameObject> gems = new List<GameObject>();
    [SerializeField] private Animator animator;

    /// <summary>
    /// Seconds after the pop-up starts before the hide animation is played; currentDelay counts up
    /// from zero again each time the view is cleared.
    /// </summary>
    [SerializeField][Range(0,8)] private float hideAchievementDelay;
    private float currentDelay = 0f;

    private AchievementData achievementData;
    private bool showText = false;


    // Start is called before the first frame update
    void Start()
    {
        ClearAchievement();
        PlayAchievement();
    }

    public void ShowAchievement(AchievementData achievementData)
    {
        // Clearing before playing resets the title alpha, the fade flag and the delay timer, so an
        // achievement arriving mid-display restarts the whole sequence.
        ClearAchievement();
        PlayAchievement();

        this.achievementData = achievementData;

        backgroundImage.color = achievementData.AchievementRarity.RewardColor;
        ShowProperIcon(achievementData.AchievementRarity);
        achievementTitleText.text = achievementData.AchievementTitle;
    }

    private void ShowProperIcon(AchievementRarity achievementRarity)
    {
        foreach (GameObject gem in gems)
        {
            gem.SetActive(false);
        }

        // RarityInt is used directly as a list index, so it must be a valid position in gems; with
        // three gems only 0 to 2 work.
        gems[achievementRarity.RarityInt].SetActive(true);
    }

    private void ClearAchievement()
    {
        gameObject.SetActive(false);
        achievementTitleText.alpha = 0;
        showText = false;
        currentDelay = 0;
    }

    private void PlayAchievement()
    {
        gameObject.SetActive(true);
        animator.Play("AchievementPopUp");
    }

    public void PopUpAnimationEnded()
    {
        showText = true;
    }

    public void HideAnimationEnded()
    {
        ClearAchievement();
    }

    // Update is called once per frame
    void Update()
    {
        if (showText)
        {
            // Alpha rises by one per second, so the title becomes fully visible about a second
            // after the pop-up ends.
            achievementTitleText.alpha = achievementTitleText.alpha + Time.deltaTime;
        }
        currentDelay += Time.deltaTime;

        // Once past the delay this condition stays true on every frame until HideAnimationEnded
        // resets currentDelay.
        if (hideAchievementDelay < currentDelay)
        {
            animator.Play("AchievementHide");
        }
    }
}
