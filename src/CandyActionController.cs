/*
 * Steers the dragon each frame toward the front candy in the feeder's queue and eats it once the
 * head is close enough on the ground plane. When the body is near the candy but the head is not,
 * and the dragon is at ground level, the dragon turns in place toward the candy. While it turns,
 * the extra threshold grows each frame, so the required head distance loosens the longer the turn
 * lasts. Eating resets that extra threshold to zero.
 */
using MalbersAnimations;
using UnityEngine;
using UnityEngine.AI;

public class CandyActionController : MonoBehaviour
{
    [SerializeField] private CandyFeeder candyFeeder;
    [SerializeField] [Range(0, 1)] private float maxCandyHeadDistance;
    [SerializeField] private AnimalAIControl dragonAI;
    [SerializeField] private DragonMovementController dragon;
    [SerializeField] private Transform dragonHeadTransform;
    [SerializeField] private Animal dragonAnimal;
    [SerializeField] private NavMeshAgent navMeshAgent;
    [SerializeField] private float navMeshDistance;
    [SerializeField] private AnimationController animationController;
    private Transform candyTransform;
    private float increasedDistanceThreshold;

    /// <summary>
    /// Replaces the serialized navMeshDistance with the agent's stopping distance, so the Inspector
    /// value is not the one used at runtime.
    /// </summary>
    private void Start()
    {
        navMeshDistance = navMeshAgent.stoppingDistance;
    }

    /// <summary>
    /// Call this only while IsActive is true, because finding the candy peeks the feeder's queue.
    /// </summary>
    public void ControlledUpdate()
    {
        MoveToCandy();
    }

    private void MoveToCandy()
    {
        candyTransform = candyFeeder.GetCandyTransform();
        dragon.ChangeTarget(candyTransform, candyTransform);

        // Distances use X and Z only, so a candy above or below head height still counts as
        // reached.
        Vector2 candyXZ = new Vector2(candyTransform.position.x, candyTransform.position.z);
        Vector2 headXZ = new Vector2(dragonHeadTransform.position.x, dragonHeadTransform.position.z);
        float headCandyDistance = Vector2.Distance(candyXZ, headXZ);

        if (headCandyDistance < maxCandyHeadDistance + increasedDistanceThreshold)
        {
            EatCandy();
        }
        else if (Vector3.Distance(candyTransform.position, dragonAnimal.transform.position) < navMeshDistance)
        {
            // Turning happens only when the body is near ground level, below 0.05 units.
            if (dragonAnimal.transform.position.y < 0.050f)
            {
                TurnCloser(candyTransform.position);
            }
        }
    }

    /// <summary>
    /// Compares the heading from body to head with the heading from body to candy. DeltaAngle
    /// returns the signed shortest difference in the range -180 to 180. For example, head at 10
    /// degrees and candy at 350 gives -20, so the dragon turns right, while a positive difference
    /// turns it left.
    /// </summary>
    private void TurnCloser(Vector3 candyPosition)
    {
        Vector2 animalXZ = new Vector2(dragonAnimal.transform.position.x, dragonAnimal.transform.position.z);
        Vector2 headXZ = new Vector2(dragonHeadTransform.position.x, dragonHeadTransform.position.z);
        Vector2 candyXZ = new Vector2(candyPosition.x, candyPosition.z);

        Vector2 headAnimalDirection = (headXZ - animalXZ).normalized;
        Vector2 candyAnimalDirection = (candyXZ - animalXZ).normalized;

        float angle1 = Mathf.Atan2(headAnimalDirection.y, headAnimalDirection.x) * Mathf.Rad2Deg;
        float angle2 = Mathf.Atan2(candyAnimalDirection.y, candyAnimalDirection.x) * Mathf.Rad2Deg;

        if (angle1 < 0)
        {
            angle1 += 360;
        }

        if (angle2 < 0)
        {
            angle2 += 360;
        }

        float angle = Mathf.DeltaAngle(angle1, angle2);
        
        if (angle > 0)
        {
            animationController.StartTurningLeft();
        }
        else
        {
            animationController.StartTurningRight();
        }

        // The threshold grows by a tenth of frame time, so one second of turning widens it by 0.1
        // units.
        increasedDistanceThreshold += Time.deltaTime / 10;
    }

    private void EatCandy()
    {
        dragonAnimal.SetAction("EatDrink");

        candyFeeder.EatCandy();
        
        animationController.StopTurning();

        // Resetting here makes the next candy start from the base distance again.
        increasedDistanceThreshold = 0;
    }

    /// <summary>
    /// Delegates to the feeder and is true while any candy is queued.
    /// </summary>
    public bool IsActive()
    {
        return candyFeeder.IsCandyActive();
    }
}
