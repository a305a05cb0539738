/*
 * Reacts to Vuforia tracking. When the target is found, the AR objects show, the target builder
 * hides and the lost screen fades out. When it is lost, the AR objects hide and the lost screen is
 * asked to appear. The builder stays hidden after a loss.
 */
using UnityEngine;
using Vuforia;

public class CustomTrackableTargetHandler : DefaultTrackableEventHandler
{
    [SerializeField] private GameObject ARObjects;
    [SerializeField] private GameObject targetBuilderGO;
    [SerializeField] private TargetLostScreen targetLostScreen;

    protected override void OnTrackingFound()
    {
        Debug.Log("tracking found");
        
        ARObjects.SetActive(true);
        targetBuilderGO.SetActive(false);
        targetLostScreen.TargetFound();
    }

    protected override void OnTrackingLost()
    {
        Debug.Log("tracking lost");
        
        ARObjects.SetActive(false);
        targetLostScreen.TargetLost();
    }
}
