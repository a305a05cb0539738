/// <summary>
/// Finishes its step when EggCracker reports a cracked egg, or as soon as it is enabled if the egg
/// was already cracked.
/// </summary>
public class TutorialStepEgg : TutorialStep
{
    private void OnEnable()
    {
        EggCracker.OnCrackOpenEgg += EggCracked;

        if (PlayerPrefWrapper.WasEggCracked())
            FinishStep();
    }

    private void OnDisable()
    {
        EggCracker.OnCrackOpenEgg -= EggCracked;
    }

    private void EggCracked()
    {
        FinishStep();
    }
}
