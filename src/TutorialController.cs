/*
 * Runs the tutorial as an ordered array of steps and saves progress in PlayerPrefs. Start stops
 * early if the finished flag exists. Otherwise it loads the finished-step count, shows the targets
 * of the steps up to and including the next step, and schedules that step. Each OnStepFinished
 * raises the count, saves it and schedules the next step, and Update activates a scheduled step on
 * the frame its StopWatch reports it has just finished.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour
{
    [SerializeField] private TutorialStep[] tutorialSteps;
    
    [Header("Debug")]
    [SerializeField] private int stepFinished;
    
    private StopWatch stopWatch;
    
    private int stepToShow;

    private readonly string tutorialStepName = "tutorialStepCompleted";
    private readonly string tutorialFinishedName = "tutorialCompleted";

    private void OnEnable()
    {
        TutorialStep.OnStepFinished += FinishStep;
    }

    private void OnDisable()
    {
        TutorialStep.OnStepFinished -= FinishStep;
    }

    private void FinishStep()
    {
        // Any TutorialStep raising the static action advances the count, not only the step on
        // display.
        stepFinished++;
        
        PlayerPrefs.SetInt(tutorialStepName, stepFinished);
        
        TryToShowNextStep();
    }

    private void Start()
    {
        if (IsFinished())
            return;

        // If no key is saved, the Inspector value of stepFinished is kept as the starting count.
        if (PlayerPrefs.HasKey(tutorialStepName))
            stepFinished = PlayerPrefs.GetInt(tutorialStepName);
        
        HideAllLockedObjects();
        
        TryToShowNextStep();
    }

    private bool IsFinished()
    {
        if (PlayerPrefs.HasKey(tutorialFinishedName))
        {
            // Disabling here also runs OnDisable, which removes the OnStepFinished subscription.
            gameObject.SetActive(false);
            return true;
        }

        return false;
    }

    private void HideAllLockedObjects()
    {
        for (int i = 0; i < tutorialSteps.Length; i++)
        {
            // For example, with stepFinished = 2, the targets of steps 0, 1 and 2 are shown and
            // later ones are hidden.
            bool setActive = i <= stepFinished;
            tutorialSteps[i].ToggleTargetObject(setActive);
        }
    }

    private void TryToShowNextStep()
    {
        // The count equals the array length once every step has finished; for example, after the
        // sixth of 6 steps, stepFinished is 6 and the finished flag is written.
        if (stepFinished < tutorialSteps.Length)
        {
            ShowTutorialStep(stepFinished);
        }
        else
        {
            PlayerPrefs.SetInt(tutorialFinishedName, 1);
            Debug.Log("Tutorial is finished");
        }
    }

    private void ShowTutorialStep(int step)
    {
        // A new StopWatch replaces any earlier one, so only the latest step waits to be activated.
        stopWatch = new StopWatch(tutorialSteps[step].GetDelayToActivate());
        stepToShow = step;
    }

    private void Update()
    {
        if(stopWatch == null) return;
        
        if (stopWatch.IsJustFinished())
        {
            tutorialSteps[stepToShow].ActivateStep();
        }
    }
}
