/*
 * Steers the dragon towards a target transform every frame, choosing between free flight and
 * walking with the AnimalAIControl pathfinder. Update runs a fixed order: read positions, build
 * the move vector, pick flight or walking, possibly switch to walking, then pass the vector to
 * Animal.Move. ChangeTarget swaps the target and the LookAt target, and DisableMovement and
 * EnableMovement switch this script and the pathfinder together.
 */
using MalbersAnimations;
using MalbersAnimations.Utilities;
using UnityEngine;

public class DragonMovementController : MonoBehaviour
{
    [Header("---- Linked scripts")]
    [SerializeField] private Animal dragonScript;
    [SerializeField] private BlinkEyes blinkEyesScript;
    [SerializeField] private AnimalAIControl pathfinderScript;
    [SerializeField] private LookAt lookAtScript;

    [Header("---- Linked camera")]
    [SerializeField] private Transform cameraTransform;

    [SerializeField] private Transform targetTransform;
    /// <summary>
    /// Keeps the last known target position when targetTransform is null. It is the zero vector
    /// until a target has been seen.
    /// </summary>
    private Vector3 currentTargetLocation;
    private Vector3 currentPosition;
    private Vector3 moveVector;
    private bool wantToWalk;
    [SerializeField] private float altitudeThresholdToWalk = 1;
    private void Update()
    {
        UpdatePositions();
        UpdateMoveVector();
        UpdateTarget();
        TryWalk();
        dragonScript.Move(moveVector);
    }

    private void UpdatePositions()
    {
        if (targetTransform != null)
        {
            currentTargetLocation = targetTransform.position;
        }
        currentPosition = dragonScript.transform.position;
    }
    private void UpdateMoveVector()
    {
        moveVector = currentTargetLocation - currentPosition;
        // Lowers the vector's vertical component by 0.8. A target 1 unit above the dragon gives a
        // y of 0.2.
        moveVector.y -= 0.8f;
    }
    private void UpdateTarget()
    {
        // A target above y = 1 always means flying. A low target reached from above
        // altitudeThresholdToWalk also flies but records the wish to walk. Only a low target with
        // the dragon at or below the threshold uses the pathfinder.
        if (currentTargetLocation.y > 1)
        {
            wantToWalk = false;
            UseFlight();
        }
        else if (currentPosition.y > altitudeThresholdToWalk)
        {
            wantToWalk = true;
            UseFlight();
        }
        else
        {
            UseWalk();
        }
    }

    private void UseFlight()
    {
        // The pathfinder is switched off while flying so it does not steer at the same time. Fly
        // is set only if the dragon is not already airborne.
        pathfinderScript.enabled = false;
        if (!dragonScript.IsInAir)
        {
            dragonScript.Fly = true;
        }
    }
    private void UseWalk()
    {
        pathfinderScript.enabled = true;
        // Hands the current target to the pathfinder each time walking is chosen.
        pathfinderScript.target = targetTransform;
    }
    private void TryWalk()
    {
        // Switches to walking only after a flight that was flagged with wantToWalk has brought the
        // dragon strictly below altitudeThresholdToWalk.
        if (!wantToWalk)
            return;
        if (currentPosition.y < altitudeThresholdToWalk)
        {
            UseWalk();
        }
    }
    private void Sleep()
    {
        dragonScript.InstantSleep();
        blinkEyesScript.Eyes(0);
    }
    /// <summary>
    /// When no look-at transform is passed, the LookAt script falls back to the linked camera.
    /// </summary>
    public void ChangeTarget(Transform newTransform, Transform lookAtTransform = null)
    {
        targetTransform = newTransform;
        if (lookAtTransform == null)
        {
            lookAtScript.Target = cameraTransform;
            return;
        }
        lookAtScript.Target = lookAtTransform;
    }
    public void DisableMovement()
    {
        // Disabling this component stops Update, so the mode logic no longer re-enables the
        // pathfinder.
        enabled = false;
        pathfinderScript.enabled = false;
    }
    public void EnableMovement()
    {
        enabled = true;
        pathfinderScript.enabled = true;
    }
}
