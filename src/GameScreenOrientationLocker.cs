/*
 * Sets a fixed screen orientation at start and allows auto-rotation to all four orientations. It
 * turns all four off when a screenshot starts and back on when screenshot mode exits, using
 * ScreenshotController's static events.
 */
using UnityEngine;

public class GameScreenOrientationLocker : MonoBehaviour
{
    [SerializeField]
    private ScreenOrientation targetOrientation;

    private ScreenOrientation currentOrientation;

    private void Start()
    {
        Screen.orientation = targetOrientation;
        ToggleScreenRotation(true);
    }

    private void OnEnable()
    {
        ScreenshotController.OnStartTakingScreenshot += LockScreenRotation;
        ScreenshotController.OnScreenshotModeExit += UnlockScreenRotation;
    }

    private void OnDisable()
    {
        ScreenshotController.OnStartTakingScreenshot -= LockScreenRotation;
        ScreenshotController.OnScreenshotModeExit -= UnlockScreenRotation;
    }

    private void LockScreenRotation()
    {
        Debug.Log("Locking screen rotation");
        ToggleScreenRotation(false);
    }

    private void UnlockScreenRotation()
    {
        Debug.Log("Unlocking screen rotation");
        ToggleScreenRotation(true);
    }

    /// <summary>
    /// Unity applies these flags only when Screen.orientation is AutoRotation, so they matter only
    /// if targetOrientation has that value.
    /// </summary>
    private void ToggleScreenRotation(bool canRotate)
    {
        Screen.autorotateToLandscapeLeft = canRotate;
        Screen.autorotateToLandscapeRight = canRotate;
        Screen.autorotateToPortrait = canRotate;
        Screen.autorotateToPortraitUpsideDown = canRotate;
    }
}
