/*
 * Drives the dragon's animal component from the UI and mode controllers. It holds turning flags
 * each frame, handles petting, sleep and wake transitions, maps tricks to named actions, and runs
 * a timed roast. Turning and sleeping also toggle the separate movement controller so its steering
 * does not override these inputs. The canDoAction flag is cleared only while a roast runs, which
 * blocks further tricks until StopRoasting sets it again.
 */
using System;
using System.Collections;
using MalbersAnimations;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

public class AnimationController : MonoBehaviour
{
    [SerializeField] [Range(0, 2)] private float roastForSeconds;
    [SerializeField] private Animal dragon;
    [SerializeField] private DragonMovementController dragonMovementController;
    [SerializeField] private HeartsController heartsController;
    [SerializeField] private Animator animator;

    /// <summary>
    /// At most one flag is true at a time, and Update writes the matching turn input every frame
    /// while it is set.
    /// </summary>
    private bool moveLeft, moveRight;


    [SerializeField] private bool isSleeping;
    private bool canDoAction = true;

    public static event Action OnPetDragon;

    /// <summary>
    /// With neither flag set, MovementRight keeps its last written value, which StopTurning sets to
    /// 0.
    /// </summary>
    void Update()
    {
        if (moveLeft)
        {
            dragon.MovementRight = -1;
        }
        else if (moveRight)
        {
            dragon.MovementRight = 1;
        }
    }

    /// <summary>
    /// Resetting turning, roasting and sleep here means a re-enabled dragon starts awake, with
    /// movement enabled and tricks allowed.
    /// </summary>
    private void OnDisable()
    {
        StopTurning();
        StopRoasting();
        isSleeping = false;
    }

    /// <summary>
    /// Both turn starts zero the forward input and disable the movement controller, so the dragon
    /// turns in place until StopTurning enables movement again.
    /// </summary>
    public void StartTurningLeft()
    {
        moveRight = false;
        moveLeft = true;

        dragon.MovementRight = -1;
        dragon.MovementForward = 0;

        dragonMovementController.DisableMovement();
    }

    public void StartTurningRight()
    {
        moveLeft = false;
        moveRight = true;

        dragon.MovementRight = 1;
        dragon.MovementForward = 0;

        dragonMovementController.DisableMovement();
    }

    public void StopTurning()
    {
        moveRight = false;
        moveLeft = false;

        dragon.MovementRight = 0;
        dragon.MovementForward = 0;

        dragonMovementController.EnableMovement();
    }

    /// <summary>
    /// While asleep, petting does nothing. In the air, the animation is skipped but the event and
    /// hearts still fire. On the ground, Random.value above 0.5 picks Pet and otherwise Happy,
    /// giving roughly even odds.
    /// </summary>
    public void PetDragon()
    {
        if (isSleeping)
        {
            return;
        }

        if (!dragon.IsInAir)
        {
            if (Random.value > 0.5)
            {
                SetDragonAction("Pet");    
            }
            else
            {
                SetDragonAction("Happy");
            }
        }
        TriggerPettingEvent();
        heartsController.ShowHearts();
    }

    private void TriggerPettingEvent()
    {
        OnPetDragon?.Invoke();
    }

    /// <summary>
    /// The flag keeps SleepEnter from replaying when sleep mode calls this every frame, while
    /// movement is still stopped on each call.
    /// </summary>
    public void GoToSleep()
    {
        if (!isSleeping)
        {
            SetDragonAction("SleepEnter");
            isSleeping = true;
        }

        StopAllMovement();
    }

    private void StopAllMovement()
    {
        dragonMovementController.DisableMovement();
        dragon.MovementRight = 0;
        dragon.MovementForward = 0;
    }

    /// <summary>
    /// Mode controllers call this every frame. SleepExit plays only on the change from sleeping,
    /// and movement is re-enabled on each call.
    /// </summary>
    public void WakeUp()
    {
        if (isSleeping)
        {
            SetDragonAction("SleepExit");
            isSleeping = false;
        }

        StartAllMovement();
    }

    private void StartAllMovement()
    {
        dragonMovementController.EnableMovement();
    }

    /// <summary>
    /// Tricks are ignored while airborne or during a roast. Otherwise the dragon is woken and
    /// animator playback stopped before the trick's action is set, so a trick value missing from
    /// the switch still wakes the dragon.
    /// </summary>
    public void DoTrick(DragonTrickName dragonTrick)
    {
        if (dragon.IsInAir)
        {
            return;
        }

        if (!canDoAction)
        {
            return;
        }

        WakeUp();
        animator.StopPlayback();

        switch (dragonTrick)
        {
            case DragonTrickName.Sit:
                SetDragonAction("Confuse");
                break;
            case DragonTrickName.Jump:
                SetDragonAction("Happy");
                break;
            case DragonTrickName.Dig:
                SetDragonAction("Dig");
                break;
            case DragonTrickName.Spin:
                SetDragonAction("Attack Tail");
                break;
            case DragonTrickName.Stomp:
                SetDragonAction("Attack Stump");
                break;
            case DragonTrickName.Sneeze:
                var sneezeId = 105; //(Animation ID obtained from ANIMATOR/Mode/ID/Value
                SetDragonActionById(sneezeId);
                break;
            case DragonTrickName.Pirrouete:
                SetDragonAction("Level Up");
                break;
            case DragonTrickName.Roast:
                StartRoasting();
                break;
        }
    }

    private void StartRoasting()
    {
        StartCoroutine(StartRoastingAsync());
    }

    /// <summary>
    /// Holds the attack and shift inputs on for roastForSeconds, which the Inspector limits to 0 to
    /// 2, then releases them through StopRoasting.
    /// </summary>
    private IEnumerator StartRoastingAsync()
    {
        canDoAction = false;
        dragon.Attack2 = true;
        dragon.Shift = true;

        yield return new WaitForSeconds(roastForSeconds);

        StopRoasting();
    }

    private void StopRoasting()
    {
        dragon.Attack2 = false;
        dragon.Shift = false;
        canDoAction = true;
    }

    private void SetDragonAction(string dragonAction)
    {
        dragon.SetAction(dragonAction);
    }

    private void SetAttackAction(int attackId)
    {
        dragon.IDInt = attackId;
        dragon.activeAttack = attackId;
        dragon.Attack1 = true;
    }

    private void SetDragonActionById(int actionId)
    {
        dragon.SetAction(actionId);
    }
}
