// Stand-in for the MalbersAnimations character-controller asset: a small working replacement.
// Animal moves, turns and flies by its inputs and plays actions (its state tag is the action's
// until the action ends, then "Idle"); AnimalAIControl walks its animal to a target; the helpers
// keep what they are told; DragonEgg hides its dragon while the egg stands and shows it once the
// egg is cracked (hidden).
using UnityEngine;
using UnityEngine.AI;

namespace MalbersAnimations
{
    public class Animal : MonoBehaviour
    {
        public float MovementForward;
        public float MovementRight;
        public bool Fly;
        public bool StartFlying;
        public bool Attack1;
        public bool Attack2;
        public bool Shift;
        public int IDInt;
        public int activeAttack;

        [SerializeField] private float walkSpeed = 0.3f;
        [SerializeField] private float flySpeed = 0.8f;
        [SerializeField] private float turnSpeed = 120f;
        [SerializeField] private float actionLength = 1.5f;

        private Vector3 moveDirection;
        private string actionTag;
        private float actionTimeLeft;

        public bool IsInAir { get; private set; }

        public AnimatorStateInfo CurrentAnimState => new AnimatorStateInfo(Animator.StringToHash(actionTag ?? "Idle"));

        /// <summary>
        /// Flying follows this direction; on the ground the AI walks the animal.
        /// </summary>
        public void Move(Vector3 direction) => moveDirection = direction;

        /// <summary>
        /// Plays the action's animator state too, where the animator has one.
        /// </summary>
        public void SetAction(string actionName)
        {
            actionTag = actionName;
            actionTimeLeft = actionLength;
            Debug.Log("animal action: " + actionName);
            Animator animator = GetComponent<Animator>();
            if (animator != null && animator.HasState(0, Animator.StringToHash(actionName)))
                animator.Play(actionName);
        }

        public void SetAction(int actionId) => SetAction("Action " + actionId);

        public void InstantSleep() => SetAction("Sleep");

        private void Update()
        {
            if (actionTag != null)
            {
                actionTimeLeft -= Time.deltaTime;
                if (actionTimeLeft <= 0)
                    actionTag = null;
            }

            if (StartFlying || Fly)
            {
                StartFlying = false;
                Fly = false;
                IsInAir = true;
            }

            transform.Rotate(Vector3.up, MovementRight * turnSpeed * Time.deltaTime);

            if (IsInAir)
            {
                Vector3 step = Vector3.ClampMagnitude(moveDirection, 1f) * flySpeed * Time.deltaTime;
                transform.position += step;
                Vector3 flat = new Vector3(moveDirection.x, 0, moveDirection.z);
                if (flat.magnitude > 0.01f)
                    transform.rotation = Quaternion.LookRotation(flat);
                if (transform.position.y <= 0f)
                {
                    transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
                    IsInAir = false;
                }
            }
            else
            {
                transform.position += transform.forward * MovementForward * walkSpeed * Time.deltaTime;
            }
            moveDirection = Vector3.zero;
        }

        internal void Walk(Vector3 direction, float speedFactor)
        {
            if (IsInAir)
                return;
            Vector3 flat = new Vector3(direction.x, 0, direction.z);
            if (flat.magnitude < 1e-4f)
                return;
            transform.rotation = Quaternion.LookRotation(flat);
            transform.position += flat.normalized * Mathf.Min(walkSpeed * speedFactor * Time.deltaTime, flat.magnitude);
        }
    }

    /// <summary>
    /// Walks its animal to the target while enabled, stopping at the agent's stopping distance:
    /// at a walk when the target is near, a trot past ToTrot and a run past ToRun.
    /// </summary>
    public class AnimalAIControl : MonoBehaviour
    {
        public Transform target;
        public float ToTrot = 1f;
        public float ToRun = 2f;

        private void Update()
        {
            Animal animal = GetComponent<Animal>();
            if (target == null || animal == null)
                return;
            NavMeshAgent agent = GetComponent<NavMeshAgent>();
            Vector3 toTarget = target.position - transform.position;
            float distance = new Vector3(toTarget.x, 0, toTarget.z).magnitude;
            if (distance <= (agent != null ? agent.stoppingDistance : 0f))
                return;
            float speedFactor = distance > ToRun ? 3f : distance > ToTrot ? 2f : 1f;
            animal.Walk(toTarget, speedFactor);
        }
    }

    public class StepsManager : MonoBehaviour
    {
        public bool active;
    }

    /// <summary>
    /// The egg of the dragon asset: while it stands, its dragon is hidden.
    /// </summary>
    public class DragonEgg : MonoBehaviour
    {
        [SerializeField] private GameObject dragon;

        private void OnEnable() => dragon.SetActive(false);

        private void OnDisable() => dragon.SetActive(true);

        public void CrackEgg()
        {
            Debug.Log("egg cracked");
            gameObject.SetActive(false);
        }
    }
}

namespace MalbersAnimations.Utilities
{
    public class LookAt : MonoBehaviour
    {
        public Transform Target;
    }

    public class BlinkEyes : MonoBehaviour
    {
        public int EyesState { get; private set; }

        public void Eyes(int state) => EyesState = state;
    }

    /// <summary>
    /// Remembers which material each slot shows.
    /// </summary>
    public class MaterialChanger : MonoBehaviour
    {
        [SerializeField] private int[] currentMaterials = new int[2];

        public int GetMaterial(int slot) => currentMaterials[slot];

        public void SetMaterial(int slot, int materialIndex)
        {
            if (slot >= currentMaterials.Length)
                System.Array.Resize(ref currentMaterials, slot + 1);
            currentMaterials[slot] = materialIndex;
        }
    }
}
