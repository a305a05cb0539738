/// <summary>
/// Finishes its step when HuntController raises OnWithdrawReward while this step is enabled.
/// </summary>
public class TutorialStepHunt : TutorialStep
{
    private void OnEnable()
    {
        HuntController.OnWithdrawReward += SuccessfulyHunted;
    }

    private void OnDisable()
    {
        HuntController.OnWithdrawReward -= SuccessfulyHunted;
    }

    private void SuccessfulyHunted()
    {
        FinishStep();
    }
}
