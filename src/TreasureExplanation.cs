/*
 * Shows a treasure progress panel. Tapping a treasure reads the unlocked-upgrade count from
 * TreasuresController, writes it as "n/5", sets each icon to its locked or unlocked sprite, and
 * then shows the panel. While enabled, it follows the orientation events from
 * TricksDeviceOrientationHelper to move the top section. A static OnOpenLeaderboards event passes
 * leaderboard button clicks to listeners.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TreasureExplanation : MonoBehaviour
{
    [SerializeField] private Sprite unlockedIcon;
    [SerializeField] private Sprite lockedIcon;
    [SerializeField] private Image[] iconImages;
    [SerializeField] private TreasuresController treasuresController;
    [SerializeField] private TextMeshProUGUI progressText;
    [SerializeField] private GameObject parentGo;
    [SerializeField] private RectTransform topRectTransform;
    
    /// <summary>
    /// Static, so subscribers stay attached across every instance until they remove themselves.
    /// </summary>
    public static event Action OnOpenLeaderboards;

    private void OnEnable()
    {
        // This subscription is paired with the removal in OnDisable, so a disabled panel does not
        // move on rotation.
        TricksDeviceOrientationHelper.OnOrientationChange += ChangeOrientation;
        
        // The position for the current screen shape is applied on enable.
        ChangeOrientation(Screen.width > Screen.height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait);
    }

    private void OnDisable()
    {
        TricksDeviceOrientationHelper.OnOrientationChange -= ChangeOrientation;
    }

    /// <summary>
    /// Only LandscapeLeft and Portrait reposition the panel; any other orientation, such as
    /// LandscapeRight, leaves the last position in place.
    /// </summary>
    private void ChangeOrientation(ScreenOrientation newOrientation)
    {
        if (newOrientation == ScreenOrientation.LandscapeLeft)
        {
            topRectTransform.anchoredPosition = new Vector2(0, -250f);
        }
        else if (newOrientation == ScreenOrientation.Portrait)
        {
            topRectTransform.anchoredPosition = new Vector2(0, -450f);
        }
    }

    public void Hide()
    {
        parentGo.SetActive(false);
    }

    public void ClickOnLeaderboardsButton()
    {
        OnOpenLeaderboards?.Invoke();
    }

    public void TappedOnTreasure()
    {
        int upgradesUnlocked = treasuresController.GetUpgradesUnlocked();
        // The denominator is fixed at 5, whatever the length of iconImages.
        progressText.text = $"{upgradesUnlocked}/5";
        ShowLockIcons(upgradesUnlocked);
        parentGo.SetActive(true);
    }

    private void ShowLockIcons(int upgradesUnlocked)
    {
        // Icons whose index is below the count are unlocked; for example, with 3 upgrades and 5
        // icons, indices 0–2 are unlocked and 3–4 are locked.
        for (int i = 0; i < iconImages.Length; i++)
        {
            if(i < upgradesUnlocked)
                iconImages[i].sprite = unlockedIcon;
            else
                iconImages[i].sprite = lockedIcon;
        }
    }
}
