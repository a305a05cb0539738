using UnityEngine;

/// <summary>
/// Switches a body between being physics-driven with its collider on and being kinematic with its
/// collider off.
/// </summary>
public class RigidbodyToggler : MonoBehaviour
{
    [SerializeField]
    private Rigidbody body;
    [SerializeField]
    private Collider collide;

    public void EnableRigidbody()
    {
        body.isKinematic = false;
        collide.enabled = true;
    }

    public void DisableRigidbody()
    {
        body.isKinematic = true;
        collide.enabled = false;
    }
}
