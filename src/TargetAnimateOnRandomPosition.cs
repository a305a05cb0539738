/*
 * A trick target that Activate moves to a random point on the ground plane, away from a blocked
 * point. It then fires its configured trick on AnimationController the first time something enters
 * its trigger.
 */
using UnityEngine;

public class TargetAnimateOnRandomPosition : DragonTarget
{
    [SerializeField]
    private AnimationController animationController;
    [SerializeField]
    private DragonTrickName dragonTrick;
    [SerializeField, Range(0, 2)]
    private float targetRange;
    [SerializeField]
    private Transform blockedPoint;
    [SerializeField, Range(0, 2)]
    private float blockedDistance;

    private bool canTrigger = false;

    public override void Activate()
    {
        Vector3 positionVector3;
        // Samples x and z uniformly in [-targetRange, targetRange] at y = 0 in world space, and
        // resamples while the point is within blockedDistance of blockedPoint. The distance is
        // measured in 3D, so blockedPoint's height counts toward it.
        do
        {
            positionVector3 = Vector3.zero;
            positionVector3.x = Random.Range(-targetRange, targetRange);
            positionVector3.z = Random.Range(-targetRange, targetRange);
        } while (Vector3.Distance(blockedPoint.position, positionVector3) < blockedDistance);

        gameObject.transform.position = positionVector3;
        // Arms the trigger. Each Activate allows exactly one trick.
        canTrigger = true;
    }
    public void OnTriggerEnter(Collider other)
    {
        if (!canTrigger)
            return;
        // Disarms the trigger before the trick runs, so further contacts do nothing until the next
        // Activate.
        canTrigger = false;

        animationController.DoTrick(dragonTrick);
        Debug.Log("Trigger dig target");
    }
}
