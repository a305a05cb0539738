using UnityEngine;

/// <summary>
/// Points this object's forward axis at the target every frame.
/// </summary>
public class LookAtCamera : MonoBehaviour
{
    [SerializeField] private Transform lookAtCamera;
    // Update is called once per frame
    void Update()
    {
        transform.LookAt(lookAtCamera);
    }
}
