/*
 * Base for tutorial steps. The controller toggles each step's target object, reads its delay and
 * activates it. Subclasses call FinishStep when their condition is met.
 */
using System;
using UnityEngine;

public abstract class TutorialStep : MonoBehaviour
{
    [SerializeField] private RectTransform targetTransform;
    [SerializeField, Range(0f, 10f)] private float delayToActivate;
    
    /// <summary>
    /// This is a public static field rather than an event, so any code can invoke it or replace all
    /// handlers by assigning with =.
    /// </summary>
    public static Action OnStepFinished;

    public void ToggleTargetObject(bool setActive)
    {
        targetTransform.gameObject.SetActive(setActive);
    }

    public void ActivateStep()
    {
        targetTransform.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }

    public float GetDelayToActivate()
    {
        return delayToActivate;
    }

    protected void FinishStep()
    {
        OnStepFinished?.Invoke();
        // Deactivating the step runs the subclass OnDisable, which unsubscribes its handlers so
        // the step finishes only once.
        gameObject.SetActive(false);
    }
}
