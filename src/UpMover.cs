/*
 * Once a trigger sets isActive, raises the object along local y from 0 to height over duration
 * seconds, then stops.
 */
using UnityEngine;

public class UpMover : Mover
{
    [SerializeField] private float height = 3f;
    [SerializeField] private float duration = 1.5f;

    private float durationCounter = 0;
    private Vector3 localStartingPosition;
    private void Start()
    {
        localStartingPosition = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isActive)
            return;

        // Stops once the normalized counter reaches 1, so the rise plays once and holds.
        if (durationCounter >= 1)
        {
            return;
        }
        durationCounter += Time.deltaTime / duration;
        Vector3 newPosition = transform.localPosition;
        // y is the counter times height and is not added to the start position. With height 3 and
        // duration 1.5, y is 1.5 after 0.75 s.
        newPosition.y = durationCounter * height;
        transform.localPosition = newPosition;
    }
}
