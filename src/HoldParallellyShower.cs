/*
 * Every frame, hides the prompt object while the device reports lying face up and shows it for any
 * other orientation.
 */
using UnityEngine;

public class HoldParallellyShower : MonoBehaviour
{
    [SerializeField] GameObject holdParallelyGo;

    void Update()
    {
        if (Input.deviceOrientation == DeviceOrientation.FaceUp)
        {
            holdParallelyGo.SetActive(false);
        }
        else
        {
            holdParallelyGo.SetActive(true);
        }
    }
}
