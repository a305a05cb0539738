/*
 * Picks one behaviour mode each frame in a fixed priority: hunting, then feeding, then tricks,
 * then sleep, then idle roaming. The first mode that reports active gets the frame and the rest
 * are skipped, so an active hunt overrides queued candy and queued candy overrides tricks mode.
 * Hunting and feeding wake the dragon first, while tricks mode does no work here and only blocks
 * the lower modes.
 */
using UnityEngine;

public class ControllerSwitcher : MonoBehaviour
{
    [SerializeField] private IdleModeController idleModeController;
    [SerializeField] private TricksModeController tricksModeController;
    [SerializeField] private CandyActionController candyActionController;
    [SerializeField] private HuntingActionController huntingActionController;
    [SerializeField] private SleepModeController sleepModeController;
    [SerializeField] private AnimationController animationController;

    private void Update()
    {
        if (TryHunting())
        {
            return;
        }

        if (TryFeeding())
        {
            return;
        }

        if (TryTricksMode())
        {
            return;
        }

        if (TrySleeping())
        {
            return;
        }

        idleModeController.ControlledUpdate();
    }

    private bool TryHunting()
    {
        if (huntingActionController.IsActive())
        {
            animationController.WakeUp();
            huntingActionController.ControlledUpdate();
            return true;
        }

        return false;
    }

    private bool TryFeeding()
    {
        if (candyActionController.IsActive())
        {
            animationController.WakeUp();
            candyActionController.ControlledUpdate();
            return true;
        }

        return false;
    }

    /// <summary>
    /// TryActivate wakes the dragon itself when energy is not low, so every frame that reaches this
    /// check also wakes it.
    /// </summary>
    private bool TrySleeping()
    {
        if (sleepModeController.TryActivate())
        {
            sleepModeController.ControlledUpdate();
            return true;
        }

        return false;
    }


    private bool TryTricksMode()
    {
        return tricksModeController.IsActive();
    }
}
