/*
 * Sleep mode first sends the dragon home, then puts it to sleep in place once it is within half a
 * unit of the world origin. Activation depends only on low energy, and when energy is not low the
 * dragon is woken instead.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class SleepModeController : MonoBehaviour
{
    [SerializeField] private EnergyController energyController;
    [SerializeField] private Transform dragonTransform;
    [SerializeField] private DragonTargetChooser dragonTargetChooser;
    [SerializeField] private AnimationController animationController;
    [SerializeField] private DragonMovementController dragonMovementController;

    public void ControlledUpdate()
    {
        if (Vector3.Distance(Vector3.zero, dragonTransform.position) > 0.5f)
        {
            dragonTargetChooser.ChangeTargetByPhase(TargetName.Home);
        }
        else
        {
            animationController.GoToSleep();
            // Targeting the dragon's own transform keeps it where it lies while asleep.
            dragonMovementController.ChangeTarget(dragonTransform, dragonTransform);
        }
    }

    public bool TryActivate()
    {
        if (energyController.IsLowEnergy())
        {
            return true;
        }

        animationController.WakeUp();

        return false;
    }
}
