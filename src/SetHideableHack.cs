/*
 * Makes this object the screenshot controller's hideable object each time it is enabled.
 */
using UnityEngine;

public class SetHideableHack : MonoBehaviour
{
        [SerializeField] private ScreenshotController screenshotController;

    private void OnEnable()
    {
        screenshotController.SetHideable(gameObject);
    }
}
