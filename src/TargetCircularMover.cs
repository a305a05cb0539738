/*
 * On activation, gives the linked CircularMover a new random speed and direction.
 */
using UnityEngine;

public class TargetCircularMover : DragonTarget
{
    [SerializeField]
    private CircularMover circularMover;
    [SerializeField, Range(0f, 3f)]
    private float speedMin;
    [SerializeField, Range(0f, 3f)]
    private float speedMax;

    public override void Activate()
    {
        circularMover.ChangeSpeed(GetNewSRandomSpeed());
    }

    private float GetNewSRandomSpeed()
    {
        float newSpeed = Random.Range(speedMin, speedMax);
        // Flips the sign half the time, and a negative speed makes CircularMover circle the other
        // way. With speedMin 1 and speedMax 2, the result lies in [1, 2] or [-2, -1].
        newSpeed = Random.value > 0.5f ? newSpeed : -newSpeed;
        return newSpeed;
    }
}
