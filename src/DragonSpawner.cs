/*
 * On Start, picks the scene state from the saved egg flag. If the egg was cracked in an earlier
 * session, the egg is hidden, the dragon is placed at a fixed spot and told to start flying, and
 * DragonActivated is raised. Otherwise the egg is shown and the dragon is left as it is.
 */
using MalbersAnimations;
using UnityEngine;

public class DragonSpawner : MonoBehaviour
{
    [SerializeField] private DragonMovementController dragon;
    [SerializeField] private Animal dragonAnimal;
    [SerializeField] private GameObject eggObject;
    [SerializeField] private EnergyController energyController;
    [SerializeField] private Animator dragonAnimator;


    // Start is called before the first frame update
    void Start()
    {
        if (PlayerPrefWrapper.WasEggCracked())
        {
            Debug.LogWarning("EGG WAS SPAWNED");

            eggObject.SetActive(false);
            MakeDragonFlyFromAfar();
        }
        else
        {
            eggObject.SetActive(true);
            Debug.LogWarning("EGG WAS NOT SPAWNED");
        }
        
    }

    private void MakeDragonFlyFromAfar()
    {
        // The dragon is placed at world position (0, 1.5, 1.5), with x left at 0.
        var newPosition = new Vector3();
        newPosition.y = 1.5f;
        newPosition.z = 1.5f;
        dragon.gameObject.transform.position = newPosition;
        dragonAnimal.StartFlying = true;

        // Raises the same DragonActivated event that EggCracker raises when the egg opens, so
        // listeners get the same signal on both paths.
        EventController.OnDragonActivated(this);
    }
}
