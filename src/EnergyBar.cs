/*
 * Drives a MaskedBar from energy updates broadcast by EnergyController. Each update records the
 * old and new energy and restarts progress. Update then interpolates the bar from the old value to
 * the new one over updateTime seconds against a fixed maximum of 100.
 */
using UnityEngine;

public class EnergyBar : MonoBehaviour
{

    [SerializeField]
    private MaskedBar maskedBar;
    [SerializeField]
    [Range(0.0f, 5.0f)]
    private float updateTime = 0.5f;

    private float previousEnergy;
    private float currentEnergy;
    private float progress;


    private void OnEnable()
    {
        EnergyController.OnEnergyUpdate += UpdateEnergyBar;
    }
    private void OnDisable()
    {
        EnergyController.OnEnergyUpdate -= UpdateEnergyBar;
    }

    private void UpdateEnergyBar(int currentEnergy)
    {
        // The value shown before this event becomes the start point of the new animation.
        previousEnergy = this.currentEnergy;
        this.currentEnergy = currentEnergy;
        progress = 0;
        maskedBar.UpdateBarPosition(currentEnergy, 100f);
    }

    private void Update()
    {
        if(progress < 1)
        {
            // With updateTime 0.5 s, progress reaches 1 after 0.5 s of frames and is then clamped.
            progress += Time.deltaTime / updateTime;
            if(progress >= 1)
            {
                progress = 1;
                // When the animation ends, the start point catches up with the current value, so
                // the next update animates from there.
                previousEnergy = currentEnergy;
            }
            maskedBar.UpdateBarPosition(Mathf.Lerp(previousEnergy, currentEnergy, progress), 100f);
        }
    }
}
