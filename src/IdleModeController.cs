/*
 * Idle mode re-sends the idle target to the chooser on every frame the switcher reaches it.
 */
using UnityEngine;

public class IdleModeController : MonoBehaviour
{
    [SerializeField] private DragonTargetChooser dragonTargetChooser;
    [SerializeField] private TargetName idleActionName;

    public void ControlledUpdate()
    {
        dragonTargetChooser.ChangeTargetByPhase(idleActionName);
    }
}
