/*
 * Queues tricks the player asks for and plays them one at a time. TryToUseTrick checks the global
 * and per-trick cooldowns, affordability and duplicates, then pays energy and gold at once and
 * enqueues the trick. Update periodically checks the dragon's animation state; when it carries the
 * idle tag, the next trick starts, which sets the global cooldown to the trick's duration, awards
 * XP and raises OnTrained. If the queue is empty at idle, low energy ends tricks mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrainingController : MonoBehaviour
{
    [SerializeField]
    private MalbersAnimations.Animal dragon;

    [SerializeField]
    private EnergyController energyController;

    [SerializeField]
    private GoldController goldController;

    [SerializeField]
    private TricksModeController tricksModeController;

    [SerializeField]
    private TricksModeView tricksModeView;

    [SerializeField]
    private LevelController levelController;

    [Header("Debug")]

    [SerializeField]
    private float durationCooldown;

    [SerializeField]
    private int idleAnimTagId = 2081823275;

    [SerializeField]
    private Queue<Trick> tricksQueue = new Queue<Trick>();

    [SerializeField]
    private float checkIdleDelay = 0.5f;

    [SerializeField]
    private bool finishedAnimation;

    [SerializeField]
    private float currentCheckDelay;

    public static event Action<Trick> OnTrained;
    public static event Action<ResourceErrorNames> OnFailToTrain;

    void Update()
    {
        // Keeps decreasing without a floor; IsOnGlobalCooldown only asks whether the value is
        // above zero.
        durationCooldown -= Time.deltaTime;

        CheckTrickQueue();
    }

    private void CheckTrickQueue()
    {
        // Throttles the idle check so the animation state is read roughly once per checkIdleDelay
        // seconds rather than every frame.
        if (currentCheckDelay < checkIdleDelay)
        {
            currentCheckDelay += Time.deltaTime;
        }
        else
        {
            currentCheckDelay = 0;

            // Compares the current animator state's tag hash with idleAnimTagId; any other tag
            // counts as busy.
            finishedAnimation = dragon.CurrentAnimState.tagHash == idleAnimTagId;
            if (finishedAnimation)
            {
                if (tricksQueue.Count > 0)
                {
                    // Queued tricks wait until the current animation has returned to idle.
                    UseTrick(tricksQueue.Dequeue());
                }
                else
                {
                    CheckForSleep();
                }
            }
        }
    }

    private void CheckForSleep()
    {
        if (energyController.IsLowEnergy())
        {
            tricksModeController.DeactivateTricksMode();
        }
    }

    public void TryToUseTrick(Trick trick)
    {
        if (IsOnCooldown(trick))
        {
            return;
        }

        if (!CanUseTrick(trick))
        {
            return;
        }

        // Duplicates are rejected, so a trick can be queued only once at a time.
        if (tricksQueue.Contains(trick))
        {
            return;
        }

        // Costs are taken when the trick is queued, before it plays.
        PayForTrick(trick);

        tricksQueue.Enqueue(trick);
    }

    private void PayForTrick(Trick trick)
    {
        // Both results are discarded, because CanUseTrick has just checked both resources.
        energyController.TryToUseEnergy(trick.GetEnergyCost());
        goldController.TryToUseMoney(trick.GetGoldCost());
    }

    private void UseTrick(Trick trick)
    {
        // The event is raised before the trick plays; XpBonus listens to it to open its petting
        // window.
        TriggerEvent(trick);

        // The global cooldown equals the trick's duration, so new requests are blocked for that
        // long.
        durationCooldown = trick.GetDuration();

        tricksModeController.DoTrick(trick.GetDragonTrickName());

        levelController.AddXP(GetTrickXP(trick));

        trick.UseTrick();
    }

    private void TriggerEvent(Trick trick)
    {
        OnTrained?.Invoke(trick);
    }

    private bool CanUseTrick(Trick trick)
    {
        if (energyController.CanUseEnergy(trick.GetEnergyCost())
        && goldController.HaveEnoughMoney(trick.GetGoldCost()))
        {
            return true;
        }

        // A shortage of either energy or gold is reported as ResourceErrorNames.Energy.
        TriggerTrainingFail(ResourceErrorNames.Energy);

        return false;
    }

    private bool IsOnCooldown(Trick trick)
    {
        if (IsOnGlobalCooldown())
        {
            TriggerTrainingFail(ResourceErrorNames.Cooldown);
            return true;
        }

        // A false result from the trick's IsOnCooldown is what counts as cooling down here.
        if (!trick.IsOnCooldown())
        {
            Debug.LogWarning("Skill is on cooldown");

            TriggerTrainingFail(ResourceErrorNames.Cooldown);
            return true;
        }

        return false;
    }

    private void TriggerTrainingFail(ResourceErrorNames errorName)
    {
        OnFailToTrain?.Invoke(errorName);
    }

    public bool IsOnGlobalCooldown()
    {
        // Example: a 3-second trick blocks requests for the next 3 seconds of frame time.
        if (durationCooldown > 0)
        {
            return true;
        }

        return false;
    }

    private int GetTrickXP(Trick trick)
    {
        return trick.GetXP();
    }
}
