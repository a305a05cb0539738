/// <summary>
/// Finishes its step the first time TreasuresController reports hoarded treasure while enabled,
/// whatever amount was hoarded.
/// </summary>
public class TutorialStepHoardGold : TutorialStep
{
    private void OnEnable()
    {
        TreasuresController.OnHoardTreasure += SuccessfullyHoarded;
    }

    private void OnDisable()
    {
        TreasuresController.OnHoardTreasure -= SuccessfullyHoarded;
    }

    private void SuccessfullyHoarded(int goldHoarded)
    {
        FinishStep();
    }
}
