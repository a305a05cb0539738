using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds a target by name and hands its transform to the movement controller.
/// </summary>
public class DragonTargetChooser : MonoBehaviour
{
    [Header("To fill")]
    [SerializeField] private DragonMovementController dragon;
    [SerializeField] private List<DragonTarget> dragonActions;

    [Header("Debug")]
    [SerializeField] private DragonTarget currentDragonAction;

    /// <summary>
    /// ChangeTargetByPhase is called whenever you want to change the desire of the dragon(free roam, eating, energy, etc)
    /// </summary>
    public void ChangeTargetByPhase(TargetName targetName)
    {
        // The first match wins if names repeat; no match gives null, and that is logged.
        currentDragonAction = dragonActions.Find(dragonAction => dragonAction.GetTargetName() == targetName);

        ChangeTarget();
    }

    private void ChangeTarget()
    {
        if (currentDragonAction == null)
        {
            Debug.LogError("Target is null!");
            return;
        }
 
        currentDragonAction.Activate();
        dragon.ChangeTarget(currentDragonAction.transform, null);
    }
}
