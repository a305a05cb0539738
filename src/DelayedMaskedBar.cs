/*
 * Animates a MaskedBar towards a new value over time instead of snapping. A call to
 * UpdateBarPositionGradually stores the target and restarts progress. Update then steps
 * previousValue towards that target each frame until progress reaches 1.
 */
using UnityEngine;

public class DelayedMaskedBar : MaskedBar
{
    [SerializeField]
    [Range(0.0f, 5.0f)]
    private float updateTime = 0.5f;

    private float previousValue = 0;
    private float maximumValue = 0;
    private float currentValue = 0;
    private float progress = 1;

    public void UpdateBarPositionGradually(float currentValue, float maximumValue)
    {
        this.maximumValue = maximumValue;
        this.currentValue = currentValue;
        // Setting progress to 0 restarts the animation, which starts from wherever previousValue
        // currently is.
        this.progress = 0;
    }

    /// <summary>
    /// Sets the animation start back to 0 and stops any running animation. The bar itself is not
    /// redrawn here.
    /// </summary>
    public void ResetBar()
    {
        previousValue = 0;
        progress = 1;
    }

    private void Update()
    {
        if(progress < 1)
        {
            progress += Time.deltaTime / updateTime;
            if (progress >= 1)
            {
                progress = 1;
            }
            // Lerps from the already moved previousValue, so motion eases out. With updateTime 0.5
            // and 0.1 s frames, the first frame covers 20% of the gap and later frames cover
            // larger shares of what remains.
            previousValue = Mathf.Lerp(previousValue, currentValue, progress);
            UpdateBarPosition(previousValue, maximumValue);
        }
    }
}
