/*
 * Shows Vuforia frame quality as a three-segment meter. Each higher quality lights one more
 * segment, red, then yellow, then green, and unlit segments stay gray.
 */
using UnityEngine;
using UnityEngine.UI;

public class FrameQualityMeter : MonoBehaviour
{
    public Image[] LowMedHigh;
    
    private void SetMeter(Color low, Color med, Color high)
    {
        // An array of any length other than exactly three is ignored, and null slots are skipped,
        // so a partly wired meter does not throw.
        if (LowMedHigh.Length == 3)
        {
            if (LowMedHigh[0])                
            {
                LowMedHigh[0].color = low;
            }
            if (LowMedHigh[1])
            {
                LowMedHigh[1].color = med;
            }
            if (LowMedHigh[2])
            {
                LowMedHigh[2].color = high;
            }
        }
    }    

    public virtual void SetQuality(Vuforia.ImageTargetBuilder.FrameQuality quality)
    {
        // Any value outside these four cases leaves the colors as they were.
        switch (quality)
        {
            case Vuforia.ImageTargetBuilder.FrameQuality.FRAME_QUALITY_NONE:
                SetMeter(Color.gray, Color.gray, Color.gray);
                break;
            case Vuforia.ImageTargetBuilder.FrameQuality.FRAME_QUALITY_LOW:
                SetMeter(Color.red, Color.gray, Color.gray);
                break;
            case Vuforia.ImageTargetBuilder.FrameQuality.FRAME_QUALITY_MEDIUM:
                SetMeter(Color.red, Color.yellow, Color.gray);
                break;
            case Vuforia.ImageTargetBuilder.FrameQuality.FRAME_QUALITY_HIGH:
                SetMeter(Color.red, Color.yellow, Color.green);
                break;
        }
    }          
}
