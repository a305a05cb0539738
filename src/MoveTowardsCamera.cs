/*
 * Each frame places this object on the line from the world origin toward the camera,
 * distanceFromCenter units from the origin.
 */
using UnityEngine;

public class MoveTowardsCamera : MonoBehaviour
{
    [SerializeField]
    private Transform arCamera;

    [SerializeField, Range(0f, 1f)]
    private float distanceFromCenter = 0.5f;

    private void Update()
    {
        transform.position = arCamera.position.normalized * distanceFromCenter;
    }
}
