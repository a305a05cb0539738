/*
 * Builds the achievement list when the scene starts and switches between the basic menu and the
 * achievement menu. One item is created per achievement, and every item shares the same
 * description panel. Opening the menu raises OnActivate, which GooglePlayController uses to sign
 * in and show the platform achievements screen. The Android back key returns to the basic menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementMenu : MonoBehaviour
{
    [SerializeField] AchievementMenuItem achievementPrefab;
    [SerializeField] Transform achievementParent;
    [SerializeField] GameObject basicMenu;
    [SerializeField] GameObject achievementMenu;
    [SerializeField] AchievementDescription achievementDescription;

    public static System.Action OnActivate;

    void Start()
    {
        List<Achievement> achievements = AchievementsController.instance.GetAllAchievements();
        foreach (var achievement in achievements)
        {
            AchievementMenuItem newItem = Instantiate(achievementPrefab, achievementParent);
            newItem.Initialize(achievement, achievementDescription);
        }
    }

    public void Activate()
    {
        basicMenu.SetActive(false);
        achievementMenu.SetActive(true);

        OnActivate?.Invoke();
    }

    public void Deactivate()
    {
        basicMenu.SetActive(true);
        achievementMenu.SetActive(false);
    }

    private void OnEnable()
    {
        AndroidEscape.OnEscapePressed += EscapePressed;
    }

    private void OnDisable()
    {
        AndroidEscape.OnEscapePressed -= EscapePressed;
    }

    void EscapePressed()
    {
        Deactivate();
    }
}
