/*
 * Controls whether the trick buttons are available. ToggleTrainingMode opens or closes tricks
 * mode. Opening is refused while hunting is active, and also on low energy, which reports the
 * reason through OnFailToOpenTricksView. While the mode is active, Update shows the buttons only
 * when training is off its global cooldown and energy is not low.
 */
using System;
using UnityEngine;

public class TricksModeView : MonoBehaviour
{
    public static event Action<ResourceErrorNames> OnFailToOpenTricksView;

    [SerializeField]
    private GameObject trainingActionsParent;
    [SerializeField]
    private TricksModeController tricksModeController;
    [SerializeField]
    private TrainingController trainingController;
    [SerializeField]
    private HuntingActionController huntingActionController;
    [SerializeField]
    private EnergyController energyController;
    private bool tricksModeActive;

    public void ToggleTrainingMode()
    {
        if (!tricksModeActive)
        {
            TryActivateTricksMode();
        }
        else
        {
            DeactivateTricksMode();
        }
    }
    public void TryActivateTricksMode()
    {
        // Refuses silently while hunting is active: no event is raised and the mode stays
        // inactive.
        if (huntingActionController.IsActive())
            return;

        if (energyController.IsLowEnergy())
        {
            OnFailToOpenTricksView?.Invoke(ResourceErrorNames.Energy);
            return;
        }
        ActivateTricksCanvas();
        tricksModeController.ActivateTricksMode();
    }

    public void DeactivateTricksMode()
    {
        // Hides the buttons and clears the mode flag; Update alone only hides them and leaves the
        // mode on.
        DeactivateTricksCanvas();
        tricksModeController.DeactivateTricksMode();
        tricksModeActive = false;
    }

    public void Update()
    {
        if (tricksModeActive)
        {
            // Hidden buttons return automatically once the cooldown ends and energy recovers,
            // because the mode flag stays set.
            if (!trainingController.IsOnGlobalCooldown() && !energyController.IsLowEnergy())
            {
                ActivateTricksCanvas();
            }
            else
            {
                DeactivateTricksCanvas();
            }
        }
    }

    private void ActivateTricksCanvas()
    {
        trainingActionsParent.SetActive(true);
        // The mode flag is set here, so every successful activation, including the one from
        // Update, marks the mode active.
        tricksModeActive = true;
    }

    private void DeactivateTricksCanvas()
    {
        trainingActionsParent.SetActive(false);
    }
}
