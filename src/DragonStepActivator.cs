/*
 * Turns the step manager on when DragonActivated fires, listening only while this component is
 * enabled.
 */
using System;
using UnityEngine;

public class DragonStepActivator : MonoBehaviour
{
    [SerializeField] private MalbersAnimations.StepsManager stepManager;

    private void OnDisable()
    {
        EventController.DragonActivated -= DragonActivated;
    }

    private void OnEnable()
    {
        EventController.DragonActivated += DragonActivated;    
    }

    private void DragonActivated(object sender, EventArgs e)
    {
        stepManager.active = true;
    }
}
