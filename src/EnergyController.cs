/*
 * Owns the dragon's energy: an int clamped to [0, maximumEnergy], saved in PlayerPrefs under
 * "energy". On Start it reloads the saved value and adds energy for the ticks stored by
 * TimeController, capped at maxTicksToUse. While running, it regenerates one point each time the
 * per-second buffer passes 1. Every change goes through AddEnergy, which clamps, saves and stamps
 * the time, animates the DelayedMaskedBar and raises OnEnergyUpdate.
 */
using System;
using UnityEngine;

public class EnergyController : MonoBehaviour
{
    public static Action<int> OnEnergyUpdate;
    public static Action OnEnergyBecameLow;
    public static Action OnFailToUseEnergy;

    [SerializeField]
    private int maximumEnergy = 100;
    [SerializeField]
    private float baseEnergyPerSecond = 0.01f;
    [SerializeField]
    private int currentEnergy;
    [SerializeField]
    private float energyBuffer;
    [SerializeField]
    private int lowEnergyThreshold = 5;

    [SerializeField]
    private DelayedMaskedBar delayedMaskedBar;
    [Header("Debug")]
    [SerializeField]
    private float upgradedEngeryPerSecondMultiplier = 1;
    private TimeController timeController;
    private double maxTicksToUse = 100000;
    private readonly string energyName = "energy";

    void Start()
    {
        // timeController is created only here, so AddEnergy and TryToUseEnergy need Start to have
        // run first.
        timeController = new TimeController("energyTimeController");

        currentEnergy = GetSavedEnergyFromPref();
        // With 5000 stored ticks at 0.01 per second, 50 energy is added. At the 100000 cap, 1000
        // would be added and then clamped to maximumEnergy.
        AddEnergy(Mathf.FloorToInt(UseStoredTicks() * GetEnergyPerSecond()));
    }

    /// <summary>
    /// upgradedEngeryPerSecondMultiplier scales the base rate. Upgrade sets it directly rather than
    /// multiplying it.
    /// </summary>
    public float GetEnergyPerSecond() => baseEnergyPerSecond * upgradedEngeryPerSecondMultiplier;
    public float GetMissingEnergy() => maximumEnergy - currentEnergy;
    private int GetSavedEnergyFromPref() => PlayerPrefs.GetInt(energyName);
    private int UseStoredTicks()
    {
        var storedTicks = timeController.UseTicks();
        // Caps the offline catch-up and narrows the double to int. The tick counter is reset to
        // now later, when AddEnergy saves.
        return (int)Math.Min(storedTicks, maxTicksToUse);
    }

    void Update()
    {
        energyBuffer += Time.deltaTime * GetEnergyPerSecond();
        // At 0.01 per second, a point is added roughly every 100 seconds. Resetting the buffer to
        // 0 discards any amount above 1.
        if (energyBuffer > 1)
        {
            AddEnergy(1);
            energyBuffer = 0;
        }
    }

    public bool TryToUseEnergy(int energyCost)
    {
        // A spend succeeds when the cost is at most the current energy, so spending down to
        // exactly 0 is allowed.
        if (CanUseEnergy(energyCost))
        {
            AddEnergy(-energyCost);
            // The low-energy event is checked only after a successful spend, not when energy drops
            // in other ways.
            TryTriggerEnergyBecameLow();
            return true;
        }

        TriggerNotEnoughEnergy();
        return false;
    }
    void TriggerNotEnoughEnergy()
    {
        OnFailToUseEnergy?.Invoke();
    }
    void TryTriggerEnergyBecameLow()
    {
        if (!IsLowEnergy())
            return;

        OnEnergyBecameLow?.Invoke();
    }

    public bool CanUseEnergy(int energyCost) => energyCost <= currentEnergy;


    public void AddEnergy(int energyToAdd)
    {
        // Any amount is clamped afterwards, so large gains stop at maximumEnergy and large losses
        // stop at 0.
        currentEnergy += energyToAdd;
        currentEnergy = Mathf.Clamp(currentEnergy, 0, maximumEnergy);
        SavePrefs();
        delayedMaskedBar.UpdateBarPositionGradually(currentEnergy, maximumEnergy);
        TriggerEnergyUpdateEvent();
    }
    public void Upgrade(float upgradedValue)
    {
        upgradedEngeryPerSecondMultiplier = upgradedValue;
    }

    public bool IsLowEnergy()
    {
        return currentEnergy < lowEnergyThreshold;
    }

    void SavePrefs()
    {
        // Saving also stamps the time, so the next session's stored ticks count from the latest
        // energy change.
        timeController.SetLastWithdrawnTimeToNow();
        PlayerPrefs.SetInt(energyName, currentEnergy);
    }

    void TriggerEnergyUpdateEvent()
    {
        OnEnergyUpdate?.Invoke(currentEnergy);
    }

    public float GetCurrentEnergy()
    {
        return currentEnergy;
    }
}
