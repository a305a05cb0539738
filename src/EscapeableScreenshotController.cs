/*
 * Uses the screenshot canvas's active state as the open state and closes it through the screenshot
 * controller rather than hiding this object.
 */
using VelnoMex;
using UnityEngine;

public class EscapeableScreenshotController : EscapeableObject
{
    [SerializeField] private GameObject screenshotCanavsGo;
    [SerializeField] private ScreenshotController screenshotController;

    public override void Escape()
    {
        screenshotController.CloseScreenshotMode();
    }

    public override bool IsActive()
    {
        return screenshotCanavsGo.activeSelf;
    }
}
