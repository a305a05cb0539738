/*
 * Writes the main camera's world position and Euler rotation into a UI text every frame, so they
 * can be read on screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraReporter : MonoBehaviour
{
    [SerializeField]
    private Text textField;
    private void Start()
    {

    }

    private void Update()
    {
        textField.text = "Camera: " + Camera.main.transform.position.ToString()
                       + "  ||  " + Camera.main.transform.rotation.eulerAngles.ToString();
    }
}
