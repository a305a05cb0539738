/// <summary>
/// Finishes its step when MeatController raises OnTryToUpgradeMeat while enabled; the handler
/// ignores any outcome.
/// </summary>
public class TutorialStepUpgradeFood : TutorialStep
{
    private void OnEnable()
    {
        MeatController.OnTryToUpgradeMeat += ClickOnMeatUpgrade;
    }

    private void OnDisable()
    {
        MeatController.OnTryToUpgradeMeat -= ClickOnMeatUpgrade;
    }

    private void ClickOnMeatUpgrade()
    {
        FinishStep();
    }
}
