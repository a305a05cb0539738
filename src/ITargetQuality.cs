/*
 * Lets a component receive Vuforia image-target frame quality values.
 */
using UnityEngine;
using Vuforia;

public interface ITargetQuality
{
    void SetQuality(ImageTargetBuilder.FrameQuality quality);
}
