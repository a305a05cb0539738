/*
 * Tricks mode keeps the dragon at its home target and passes trick and turn requests from the UI
 * to the animation controller. The flyby is handled here instead: the dragon is sent to circle,
 * and a coroutine returns it home after followTargetDuration seconds. Eating a candy while this
 * mode is active sends the dragon home again, because feeding had retargeted it to the candy.
 */
using System.Collections;
using UnityEngine;

public class TricksModeController : MonoBehaviour
{
    [SerializeField] private DragonTargetChooser dragonTargetChooser;
    [SerializeField] private bool isActive;
    [SerializeField] private AnimationController animationController;
    [SerializeField] [Range(0, 10)] private float followTargetDuration;

    private IEnumerator goHomeAsync;

    private void Start()
    {
        // Creating the enumerator here gives StopCoroutine a value on the first flyby, before any
        // coroutine has started.
        goHomeAsync = GoHomeAsync();
    }

    void OnEnable()
    {
        CandyController.OnEatCandy += ReactivateHomeTarget;
    }

    void OnDisable()
    {
        CandyController.OnEatCandy -= ReactivateHomeTarget;
    }

    private void ReactivateHomeTarget()
    {
        if (isActive)
        {
            dragonTargetChooser.ChangeTargetByPhase(TargetName.Home);
        }
    }

    public void ActivateTricksMode()
    {
        dragonTargetChooser.ChangeTargetByPhase(TargetName.Home);
        isActive = true;
    }

    /// <summary>
    /// Only clears the flag, so the dragon keeps its current target until another mode sets one.
    /// </summary>
    public void DeactivateTricksMode()
    {
        isActive = false;
    }

    public bool IsActive()
    {
        return isActive;
    }

    /// <summary>
    /// Flyby never reaches the animation controller, and every other trick is passed through
    /// unchanged.
    /// </summary>
    public void DoTrick(DragonTrickName dragonTrick)
    {
        if (dragonTrick == DragonTrickName.Flyby)
        {
            FlyInCircles();
        }
        else
        {
            animationController.DoTrick(dragonTrick);
        }
    }

    private void FlyInCircles()
    {
        dragonTargetChooser.ChangeTargetByPhase(TargetName.FlyInCircles);
        StartGoHome();
    }

    /// <summary>
    /// Stopping the previous wait first means repeated flybys restart the timer instead of queuing
    /// several returns home.
    /// </summary>
    private void StartGoHome()
    {
        StopCoroutine(goHomeAsync);
        goHomeAsync = GoHomeAsync();
        StartCoroutine(goHomeAsync);
    }

    private IEnumerator GoHomeAsync()
    {
        yield return new WaitForSeconds(followTargetDuration);
        dragonTargetChooser.ChangeTargetByPhase(TargetName.Home);
    }

    public void StartTurningRight()
    {
        Debug.Log("Start moving right");
        animationController.StartTurningRight();
    }

    public void StartTurningLeft()
    {
        Debug.Log("Start moving left");
        animationController.StartTurningLeft();
    }

    public void StopTurning()
    {
        Debug.Log("Stop turning ");
        animationController.StopTurning();
        
    }
}
