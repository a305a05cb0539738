/*
 * Moves the object in a horizontal circle around its local start position by advancing an angle
 * each frame. The angle is timeCounter, which grows by speed radians per second.
 */
using UnityEngine;

public class CircularMover : Mover
{
    [SerializeField] private float radius = 3f;
    [SerializeField] private float speed = 1.5f;

    private float timeCounter = 0;
    private Vector3 startingPosition;

    private void Start()
    {
        startingPosition = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        timeCounter += Time.deltaTime * speed;
        MoveToNewPosition();
    }

    private void MoveToNewPosition()
    {

        Vector3 newPosition = transform.localPosition;
        // Sine on x and cosine on z mean that at angle 0 the object sits radius units along +z
        // from the start. With radius 3 it first jumps from (x, z) to (x, z + 3).
        newPosition.x = Mathf.Sin(timeCounter) * radius + startingPosition.x;
        newPosition.z = Mathf.Cos(timeCounter) * radius + startingPosition.z;
        transform.localPosition = newPosition;
    }

    /// <summary>
    /// Only the rate changes and the accumulated angle is kept, so the object does not jump. A
    /// negative value reverses the direction.
    /// </summary>
    public void ChangeSpeed(float speed)
    {
        this.speed = speed;
    }
}
