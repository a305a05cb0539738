/*
 * Animates one pooled UI coin in two phases. Init resets the coin to its anchor origin and picks a
 * random scatter point. ControlledUpdate is called by an outside driver and moves the coin toward
 * that point at a decaying speed. After MoveToFinal, it moves the coin toward the destination at
 * constant speed, and IsInFinalDestination reports when it has arrived.
 */
using UnityEngine;

public class CoinAnim : MonoBehaviour
{
    [SerializeField] private RectTransform rectTransform;
    [SerializeField] private float maxDistance;
    [SerializeField] private float toInitSpeed;
    [SerializeField] private float toInitSpeedDamp;
    [SerializeField] private float toDestinationSpeed;
    [SerializeField] private Transform destinationTransform;

    [Header("Debug")]
    [SerializeField] private Vector2 destinationPoint;
    [SerializeField] private Vector2 initialPoint;
    [SerializeField] private bool moveToFinalDestination;
    [SerializeField] private float currentToInitSpeed;

    public void Init()
    {
        moveToFinalDestination = false;
        currentToInitSpeed = toInitSpeed;
        rectTransform.anchoredPosition = Vector2.zero;
        rectTransform.localScale = Vector2.one;
        // Each axis gets an offset between -maxDistance and maxDistance; with maxDistance 200 and
        // a roll of -0.4, the offset is -80.
        initialPoint = new Vector2(GetRandomDirectionPower() * maxDistance, GetRandomDirectionPower() * maxDistance);
        // The destination is converted into the coin's local space once, here, and is not updated
        // while the coin moves.
        destinationPoint = rectTransform.InverseTransformPoint(destinationTransform.position);
        gameObject.SetActive(true);
    }

    private float GetRandomDirectionPower()
    {
        // Sign and magnitude come from separate rolls, so results spread over the range -1 to 1.
        if (Random.value > 0.5f)
        {
            return Random.value;
        }
        return -Random.value;
    }

    public void ControlledUpdate()
    {
        if (moveToFinalDestination)
        {
            // Speed is a distance per call, not scaled by deltaTime, so travel time depends on
            // frame rate.
            rectTransform.anchoredPosition = Vector2.MoveTowards(rectTransform.anchoredPosition, destinationPoint, toDestinationSpeed);
        }
        else
        {
            rectTransform.anchoredPosition = Vector2.MoveTowards(rectTransform.anchoredPosition, initialPoint, currentToInitSpeed);
            // Scatter speed decays each frame; with damp 2 at 60 fps it shrinks by about 3.3% per
            // frame. Init restores it, so a reused coin scatters like a new one.
            currentToInitSpeed *= (1 - Time.deltaTime * toInitSpeedDamp);
        }
    }

    public void MoveToFinal()
    {
        moveToFinalDestination = true;
    }

    public bool IsInFinalDestination()
    {
        // Exact equality is reached because MoveTowards lands exactly on the target once the
        // remaining distance fits within one step.
        return rectTransform.anchoredPosition == destinationPoint;
    }
}
