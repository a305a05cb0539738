/*
 * Base for trigger-activated movers: it sets isActive when a collider on the matching layer enters
 * the trigger.
 */
using UnityEngine;

public class Mover : MonoBehaviour
{
    public LayerMask activatedBy;
    protected bool isActive;

    private void OnTriggerEnter(Collider other)
    {
        // Compares the single-bit mask of the collider's layer with the whole activatedBy value,
        // so layer 8 matches a mask of exactly 256.
        if (1 << other.gameObject.layer == activatedBy)
        {
            isActive = true;
        }
    }
}
