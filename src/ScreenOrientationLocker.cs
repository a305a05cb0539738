using UnityEngine;

/// <summary>
/// Sets the screen orientation to the configured value once, on Start.
/// </summary>
public class ScreenOrientationLocker : MonoBehaviour
{
    [SerializeField]
    private ScreenOrientation targetOrientation;

    private void Start()
    {
        Screen.orientation = targetOrientation;
    }
}
