/// <summary>
/// Finishes its step when TrainingController reports that any trick was trained while this step is
/// enabled.
/// </summary>
public class TutorialStepTrain : TutorialStep
{
    private void OnEnable()
    {
        TrainingController.OnTrained += SuccessfulyTrained;
    }

    private void OnDisable()
    {
        TrainingController.OnTrained -= SuccessfulyTrained;
    }

    private void SuccessfulyTrained(Trick obj)
    {
        FinishStep();
    }
}
