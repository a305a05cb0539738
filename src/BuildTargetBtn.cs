/*
 * Shows the build-target button only while the last reported frame quality is anything but low or
 * none, and the device lies face up or reports an unknown orientation. SetQuality stores the
 * verdict, and Update applies it every frame.
 */
using Vuforia;
using UnityEngine;

public class BuildTargetBtn : MonoBehaviour, ITargetQuality
{
    [SerializeField] private GameObject buildTargetBtn;
    
    private bool sufficientQuality;
    
    public void SetQuality(ImageTargetBuilder.FrameQuality quality)
    {
        if(quality == ImageTargetBuilder.FrameQuality.FRAME_QUALITY_LOW || 
           quality == ImageTargetBuilder.FrameQuality.FRAME_QUALITY_NONE)
        {
            sufficientQuality = false;
        }    
        else
        {
            sufficientQuality = true;
        }
    }

    private void Update()
    {
        if (sufficientQuality && HoldingParallelly())
        {
            // The scale is reset to one each frame the button is shown, so it always appears at
            // full size.
            buildTargetBtn.transform.localScale = Vector3.one;
            buildTargetBtn.SetActive(true);
        }
        else
        {
            buildTargetBtn.SetActive(false);
        }
    }

    private bool HoldingParallelly()
    {
        // Unknown counts as parallel, so a device reporting no orientation still gets the button.
        if (Input.deviceOrientation == DeviceOrientation.FaceUp ||
            Input.deviceOrientation == DeviceOrientation.Unknown)
            return true;
        return false;
    }
}
