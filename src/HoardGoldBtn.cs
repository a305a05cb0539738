/*
 * A button that asks the treasures controller to hoard gold when pressed and shows that
 * controller's state. A row of dots shows the upgrades unlocked, and a delayed bar shows progress
 * toward the next upgrade. Both refresh on enable and on the controller's upgrade and hoard
 * events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class HoardGoldBtn : MonoBehaviour, IPointerDownHandler
{
    [SerializeField] TreasuresController treasuresController;
    [SerializeField] DelayedMaskedBar delayedMaskedBar;
    [SerializeField] List<GameObject> hoardDots;

    private void OnEnable()
    {
        ActivateHoardDots(treasuresController.GetUpgradesUnlocked());
        UpdateProgressBar(0);
        TreasuresController.OnUpgradeTreasure += ActivateHoardDots;
        TreasuresController.OnHoardTreasure += UpdateProgressBar;
    }

    private void OnDisable()
    {
        TreasuresController.OnUpgradeTreasure -= ActivateHoardDots;
        TreasuresController.OnHoardTreasure -= UpdateProgressBar;
    }

    /// <summary>
    /// The argument is unused; the bar always reads the controller's current progress.
    /// </summary>
    private void UpdateProgressBar(int obj)
    {
        delayedMaskedBar.UpdateBarPositionGradually(treasuresController.GetCurrentUpgradeProgress(), 1);
    }

    private void ActivateHoardDots(int treasuresHoarded)
    {
        Debug.Log("HOARD TREASURE DOTS " + treasuresHoarded);
        for (int x = 0; x < hoardDots.Count; x++)
        {
            // Dots fill from the left; with 2 upgrades and 5 dots, indices 0 and 1 show and 2 to 4
            // hide.
            if (x < treasuresHoarded)
            {
                hoardDots[x].SetActive(true);
            }
            else
            {
                hoardDots[x].SetActive(false);
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        treasuresController.ClickHoardGold();
    }
}
