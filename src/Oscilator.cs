/*
 * Moves the object back and forth along local x between -maxRange and +maxRange. It starts at
 * +maxRange and reverses direction whenever a step would go past either bound.
 */
using UnityEngine;

public class Oscilator : MonoBehaviour
{
    [SerializeField, Range(0f, 1f)] private float maxRange;
    [SerializeField, Range(0f, 10f)] private float speed;
    private int directionModifier = -1;

    void Start()
    {
        var newPosition = gameObject.transform.localPosition;
        newPosition.x = maxRange;
        gameObject.transform.localPosition = newPosition;
    }

    // Update is called once per frame
    void Update()
    {
        var newPosition = gameObject.transform.localPosition;
        // Moves 1/speed units per second, so a larger speed gives slower motion: speed 2 gives 0.5
        // units per second.
        newPosition.x += directionModifier * Time.deltaTime / speed;

        if (Mathf.Abs(newPosition.x) > maxRange)
        {
            // Clamping puts the object exactly on the bound at the moment direction flips, so it
            // never ends a frame outside the range.
            newPosition.x = Mathf.Clamp(newPosition.x, -maxRange, maxRange);
            directionModifier *= -1;
        }
        gameObject.transform.localPosition = newPosition;
    }
}
