/*
 * Makes this object the screenshot controller's AR objects parent each time it is enabled.
 */
using UnityEngine;

public class SetArObjectsHack : MonoBehaviour
{
    [SerializeField] private ScreenshotController screenshotController;
    
    private void OnEnable()
    {
        screenshotController.SetArObjectsParent(gameObject);
    }
}
