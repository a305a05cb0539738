/*
 * Grants extra energy through EnergyController in two ways. Feeding the dragon within
 * allowedFeedingDelay seconds after a trick earns one bonus. Sharing a screenshot earns a bonus
 * once the TimeController tick count passes ticksForBonusForScreenshot. Every grant raises
 * OnEnergyBonus.
 */
using VelnoMex;
using VelnoMex.Social;
using System;
using UnityEngine;

public class EnergyBonus : MonoBehaviour
{
    [SerializeField]
    private EnergyController energyController;
    [SerializeField]
    [Range(0, 20)]
    private int bonusForScreenshot;
    [SerializeField]
    [Range(0, 10)]
    private int bonusForFeedingAfterTraining;
    [SerializeField]
    [Range(15, 20)]
    private float allowedFeedingDelay;
    [SerializeField]
    [Range(1000, 100000)]
    private double ticksForBonusForScreenshot;
    private TimeController timeController;
    public static System.Action OnEnergyBonus;

    /// <summary>
    /// The 100-second start value is above the 15 to 20 second window, so feeding before any trick
    /// earns nothing.
    /// </summary>
    private float currentDelay = 100;
    void Start()
    {
        timeController = new TimeController("energyBonusTimeController");
        // The screenshot subscription lasts from Start to OnDestroy, unlike the candy and training
        // subscriptions, which follow OnEnable and OnDisable.
        ScreenshotShare.OnScreenshotShare += AddEnergyForScreenshotOnce;
    }
    private void OnDestroy()
    {
        ScreenshotShare.OnScreenshotShare -= AddEnergyForScreenshotOnce;
    }

    private void OnEnable()
    {
        CandyController.OnEatCandy += DragonAte;
        TrainingController.OnTrained += DragonTrained;
    }

    private void OnDisable()
    {
        CandyController.OnEatCandy -= DragonAte;
        TrainingController.OnTrained -= DragonTrained;
    }

    private void Update()
    {
        currentDelay += Time.deltaTime;
    }

    void DragonTrained(Trick trick)
    {
        // A completed trick resets the timer and opens the feeding window.
        currentDelay = 0;
    }

    void DragonAte()
    {
        // Strict comparison: with allowedFeedingDelay 15, a meal at 14.9 s earns the bonus and one
        // at exactly 15 s does not.
        if(currentDelay < allowedFeedingDelay)
        {
            AddBonusEnergy(bonusForFeedingAfterTraining);
        }
    }

    public void AddEnergyForScreenshotOnce()
    {
        if (CanGetEnergyForScreenshot())
        {
            Debug.Log("ADDING BONUS FOR SHARING");
            // UseTicks is called on the timer before the energy is added.
            timeController.UseTicks();
            AddBonusEnergy(bonusForScreenshot);
        }
    }
    public bool CanGetEnergyForScreenshot()
    {
        return timeController.GetTicks() > ticksForBonusForScreenshot;
    }

    private void AddBonusEnergy(int energyToAdd)
    {
        energyController.AddEnergy(energyToAdd);
        // Pushing the timer to the window limit closes the window, so only the first bonus after a
        // trick counts.
        currentDelay = allowedFeedingDelay;
        OnEnergyBonus?.Invoke();
    }

    /// <summary>
    /// Positive while the bonus is still pending. It becomes zero or negative once
    /// CanGetEnergyForScreenshot can return true.
    /// </summary>
    public double GetTicksToScreenshotBonus()
    {
        return ticksForBonusForScreenshot - timeController.GetTicks();
    }
}
