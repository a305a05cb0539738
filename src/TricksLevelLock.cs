/*
 * Sets which trick buttons are usable at Start and on every level-up. It first locks every button.
 * It then unlocks buttons in order while their unlock level is below the current level,
 * pre-unlocks the first one not yet reached and stops. Unless Upgrade has been called, it relocks
 * the last button.
 */
using System.Collections.Generic;
using UnityEngine;

public class TricksLevelLock : MonoBehaviour
{
    [SerializeField] private List<TricksButton> tricksButtons;
    [SerializeField] int[] levelsUnlocked;
    [SerializeField] LevelController levelController;
    [SerializeField] private bool isUpgraded;
    [SerializeField] private TricksModeButtonCreator tricksModeButtonCreator;

    void Start()
    {
        UnlockTricks(levelController.GetLevel());
    }

    private void OnEnable()
    {
        LevelController.OnLevelUp += UnlockTricks;
    }

    private void OnDisable()
    {
        LevelController.OnLevelUp -= UnlockTricks;
    }

    private void UnlockTricks(int level)
    {
        // Fetched on each call, so the list always matches the buttons the creator built.
        tricksButtons = tricksModeButtonCreator.GetAllTricksButtons();
        Debug.LogWarning("UNLOCKING ");
        foreach (TricksButton tricksButton in tricksButtons)
        {
            tricksButton.LockButton();
        }
        for (int x = 0; x < tricksButtons.Count; x++)
        {
            // Strictly below: with levelsUnlocked {1, 3} at level 3, button 0 unlocks and button 1
            // is only pre-unlocked.
            if (levelsUnlocked[x] < level)
            {
                tricksButtons[x].UnlockButton();
            }
            else
            {
                tricksButtons[x].PreUnlock();
                break;
            }
        }
        if (!isUpgraded)
        {
            tricksButtons[tricksButtons.Count - 1].LockButton();
        }
    }

    public bool IsUpgraded { get { return isUpgraded; } }

    public void Upgrade()
    {
        isUpgraded = true;
    }
}
