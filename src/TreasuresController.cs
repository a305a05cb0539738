/*
 * Tracks how much gold has been hoarded, saves the total in PlayerPrefs and turns the total into
 * upgrades. Upgrades are counted through listOfPrices in order, stopping at the first price not
 * yet reached. On Awake, the saved total is loaded, upgrades are applied and the piles up to the
 * unlocked count are shown. Each HoardTreasure call adds gold, saves, shows piles, reapplies
 * upgrades and raises three static events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class TreasuresController : MonoBehaviour
{
    [SerializeField] private List<int> listOfPrices;
    [SerializeField] private List<GameObject> treasurePiles;
    [SerializeField] private NavMeshObstacle navMeshObstacle;

    [SerializeField, Range(1, 2)] private float energyUpgradeMultiplier;
    [SerializeField, Range(1, 2)] private float xpUpgradeMultiplier;
    
    [Header("Debug")]
    [SerializeField] private int treasureHoarded;

    [SerializeField] private GoldController goldController;
    [SerializeField] private EnergyController energyController;
    [SerializeField] private HuntController huntController;
    [SerializeField] private LevelController levelController;
    [SerializeField] private TricksLevelLock tricksLevelLock;
    
    public static Action<int> OnHoardTreasure;
    public static Action<int> OnUpgradeTreasure;
    public static Action<int> OnTreasureHoardedUpdate;

    private readonly string treasureHoardedName = "treasureHoarded";

    private void Awake()
    {
        if (PlayerPrefs.HasKey(treasureHoardedName))
        {
            treasureHoarded = PlayerPrefs.GetInt(treasureHoardedName);
        }
        else
        {
            // With no saved key, the field's current value is written, so the key exists from then
            // on.
            SaveToPlayerPref();
        }
        
        RunUpgrades();
        
        DeactivateAllTreasurePiles();
        
        // With nothing hoarded, the nav mesh obstacle stays off; the first hoard switches it on.
        if (treasureHoarded <= 0)
        {
            DeactivateObstacles();
        }
        
        ActivateCurrentTreasurePile();
    }
    
    private void RunUpgrades()
    {
        // The first five prices are read directly, so the list needs at least five entries. Unlike
        // GetUpgradesUnlocked, each price is checked on its own, and this runs again on every
        // hoard.
        if (treasureHoarded >= listOfPrices[0])
        {
            huntController.UpgradeGoldFromTreasure();
        }
        
        if (treasureHoarded >= listOfPrices[1])
        {
            energyController.Upgrade(energyUpgradeMultiplier);
        }
        
        if (treasureHoarded >= listOfPrices[2])
        {
            huntController.UpgradeMeatFromTreasure();
        }
        
        if (treasureHoarded >= listOfPrices[3])
        {
            levelController.Upgrade(xpUpgradeMultiplier);
        }
        
        if (treasureHoarded >= listOfPrices[4])
        {
            tricksLevelLock.Upgrade();
        }
    }

    private void DeactivateAllTreasurePiles()
    {
        foreach (var treasureGO in treasurePiles)
        {
            treasureGO.SetActive(false);
        }
    }
    
    public bool IsUpgradeAvailable()
    {
        // This is true while there are more piles than unlocked upgrades;
        // GetCurrentUpgradeProgress relies on it before reading the next price.
        return treasurePiles.Count > GetUpgradesUnlocked();
    }

    public void ClickHoardGold()
    {
        // The whole balance is spent, and it is truncated when added, so a balance of 12.7 adds
        // 12.
        float goldToHoard = goldController.GetCurrentGold();
        
        if (goldController.TryToUseMoney(goldToHoard))
        {
            HoardTreasure((int) goldToHoard);
        }
    }

    public void HoardTreasure(int goldToHoard)
    {
        treasureHoarded += goldToHoard;
        SaveToPlayerPref();
        
        ActivateObstacles();
        ActivateCurrentTreasurePile();
        
        RunUpgrades();
        TriggerHoardTreasure(goldToHoard);
    }
    
    private void TriggerHoardTreasure(int goldToHoard)
    {
        // The events fire in this order: unlocked count, amount just hoarded, then the new total.
        OnUpgradeTreasure?.Invoke(GetUpgradesUnlocked());
        OnHoardTreasure?.Invoke(goldToHoard);
        OnTreasureHoardedUpdate?.Invoke(treasureHoarded);
    }

    private void ActivateCurrentTreasurePile()
    {
        // Piles are only switched on here, so with 2 upgrades unlocked, piles 0 and 1 are active
        // and the rest keep their state.
        for (int i = 0; i < GetUpgradesUnlocked(); i++)
        {
            treasurePiles[i].SetActive(true);
        }
    }

    public int GetTreasureHoarded()
    {
        return treasureHoarded;
    }

    public float GetCurrentUpgradeProgress()
    {
        int upgradesUnlocked = GetUpgradesUnlocked();
        float currentUpgradeProgress = 0f;
        
        if (IsUpgradeAvailable())
        {
            // Progress is the share of the gap between the last reached price and the next one.
            // With prices 100 and 300 and a total of 250: one upgrade is unlocked, the gap is 200,
            // the amount past 100 is 150, and the progress is 0.75.
            int previousPrice = upgradesUnlocked > 0 ? listOfPrices[upgradesUnlocked - 1] : 0;
            int priceDifference = listOfPrices[upgradesUnlocked] - previousPrice;
            int differenceValue = treasureHoarded - previousPrice;

            currentUpgradeProgress = (float) differenceValue / (float) priceDifference;
        }

        return currentUpgradeProgress;
    }
    
    public int GetUpgradesUnlocked()
    {
        int unlockedUpgrades = 0;
        
        // Counting stops at the first price not reached, so prices 100, 300, 200 with 250 hoarded
        // give one upgrade.
        for (int i = 0; i < listOfPrices.Count; i++)
        {
            if (treasureHoarded >= listOfPrices[i])
            {
                unlockedUpgrades++;
            }
            else
            {
                break;
            }
        }

        return unlockedUpgrades;
    }

    private void ActivateObstacles()
    {
        navMeshObstacle.enabled = true;
    }
    
    private void DeactivateObstacles()
    {
        navMeshObstacle.enabled = false;
    }

    private void SaveToPlayerPref()
    {
        PlayerPrefs.SetInt(treasureHoardedName, treasureHoarded);
    }
}
