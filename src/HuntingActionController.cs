/*
 * Runs a hunt as a series of timed targets. While active, the current timer accumulates frame
 * time, and when it completes it is reset and a new target is picked at random from the list and
 * passed to the target chooser. Starting a hunt also turns tricks mode off.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class HuntingActionController : MonoBehaviour
{
    [SerializeField] private DragonTargetChooser dragonTargetChooser;
    [SerializeField] private List<TargetTimer> targetTimers;

    [Header("-- Debug --")]
    [SerializeField] private int currentTargetIndex;
    [SerializeField] private bool isActive;
    [SerializeField] private TargetTimer currentTargetTimer;
    [SerializeField] private TricksModeView tricksModeView;

    public void ActivateHunting()
    {
        isActive = true;
        tricksModeView.DeactivateTricksMode();
    }

    public void DeactivateHunt()
    {
        isActive = false;
    }

    public void ControlledUpdate()
    {
        if (!isActive)
        {
            return;
        }

        // The first timer comes from the serialized field, and later ones are assigned by
        // SetDragonActionFromPhase.
        currentTargetTimer.AddFrameTime();
        if (currentTargetTimer.IsCompleted())
        {
            currentTargetTimer.Reset();
            ChangePhase();
        }
    }

    private void ChangePhase()
    {
        ChangeCurrentPhase();
        SetDragonActionFromPhase();
    }

    private void ChangeCurrentPhase()
    {
        // Random.value can return 1, which would give index Count, so Min clamps it. With three
        // timers, values from 0 to just under 1/3 give index 0.
        currentTargetIndex = Mathf.FloorToInt(Random.value * targetTimers.Count);
        currentTargetIndex = Mathf.Min(currentTargetIndex, targetTimers.Count - 1);
    }

    private void SetDragonActionFromPhase()
    {
        TargetName targetName = targetTimers[currentTargetIndex].targetName;
        dragonTargetChooser.ChangeTargetByPhase(targetName);

        // The timer that was just reset can be chosen again, which repeats the same target.
        currentTargetTimer = targetTimers[currentTargetIndex];
    }

    public bool IsActive()
    {
        return isActive;
    }
}
