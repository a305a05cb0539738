/*
 * Finishes its step once hideAfter seconds of frame time have passed while it is enabled.
 */
using UnityEngine;

public class TutorialStepMoments : TutorialStep
{
    [SerializeField, Range(0f, 10f)] 
    private float hideAfter = 5f;
    
    private void Update()
    {
        hideAfter -= Time.deltaTime;

        if (hideAfter <= 0f)
            FinishStep();
    }
}
