/*
 * Feeding tutorial step. It finishes when CandyController reports eaten candy, or as soon as it is
 * enabled when there are no meats. While no candy is active, it shows or hides two groups of
 * objects each frame, depending on whether the meat controller is feeding.
 */
using UnityEngine;

public class TutorialStepFeed : TutorialStep
{
    [SerializeField] private MeatController meatController;
    
    [SerializeField] private GameObject[] hideDuringFeeding;
    [SerializeField] private GameObject[] showDuringFeeding;
    [SerializeField] private CandyFeeder candyFeeder;

    private void OnEnable()
    {
        CandyController.OnEatCandy += SuccessfulyAte;
        
        // With zero meats, the step finishes on the same enable that subscribed it.
        if(meatController.GetCurrentMeats() < 1)
            FinishStep();
    }

    private void OnDisable()
    {
        CandyController.OnEatCandy -= SuccessfulyAte;
    }

    private void SuccessfulyAte()
    {
        FinishStep();
    }

    private void Update()
    {
        // While candy is active, both groups keep their last state.
        if (candyFeeder.IsCandyActive() == false)
        {
            ToggleFeedingTutorial(meatController.IsFeeding());
        }
    }

    private void ToggleFeedingTutorial(bool isFeeding)
    {
        foreach (var o in hideDuringFeeding)
        {
            o.SetActive(isFeeding == false);
        }

        foreach (var o in showDuringFeeding)
        {
            o.SetActive(isFeeding);
        }
    }
}
