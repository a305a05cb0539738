using UnityEngine;
using Vuforia;

/// <summary>
/// Registered with the target builder at start: hands each frame-quality change to the quality
/// views, builds a target from the current frame when asked at medium or high quality, and makes
/// the image target follow it.
/// </summary>
public class UserDefinedTargetHandler : MonoBehaviour, IUserDefinedTargetEventHandler
{
    [SerializeField] private UserDefinedTargetBuildingBehaviour targetBuilder;
    [SerializeField] private TrackableBehaviour imageTarget;
    [SerializeField] private FrameQualityMeter frameQualityMeter;
    // Components implementing ITargetQuality; Unity cannot serialize an interface field.
    [SerializeField] private MonoBehaviour[] targetQualityViews;

    private ImageTargetBuilder.FrameQuality frameQuality = ImageTargetBuilder.FrameQuality.FRAME_QUALITY_NONE;
    private int targetCounter;

    private void Start()
    {
        targetBuilder.RegisterEventHandler(this);
    }

    public void OnFrameQualityChanged(ImageTargetBuilder.FrameQuality frameQuality)
    {
        this.frameQuality = frameQuality;
        foreach (MonoBehaviour view in targetQualityViews)
        {
            ((ITargetQuality)view).SetQuality(frameQuality);
        }
        frameQualityMeter.SetQuality(frameQuality);
    }

    /// <summary>
    /// Called by the build button; low or no quality builds nothing.
    /// </summary>
    public void BuildNewTarget()
    {
        if (frameQuality == ImageTargetBuilder.FrameQuality.FRAME_QUALITY_MEDIUM ||
            frameQuality == ImageTargetBuilder.FrameQuality.FRAME_QUALITY_HIGH)
        {
            targetCounter++;
            targetBuilder.BuildNewTarget("UserTarget-" + targetCounter, 1f);
        }
    }

    public void OnNewTrackableSource(TrackableSource trackableSource)
    {
        imageTarget.UseSource(trackableSource);
    }
}
