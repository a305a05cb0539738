/*
 * Forwards the player's actions to the controllers that perform them: petting goes to
 * AnimationController, candy spawning to MeatController, tricks to TrainingController and hunting
 * to HuntController.
 */
using UnityEngine;

public class GameMechanics : MonoBehaviour
{
    [SerializeField]
    private AnimationController animationController;
    [SerializeField]
    private MeatController meatController;
    [SerializeField]
    private TrainingController trainingController;
    [SerializeField]
    private HuntController huntController;

    public void TryToPetDragon()
    {
        animationController.PetDragon();
    }

    public void TryToSpawnCandy(Vector3 location)
    {
        // The candy request is carried out by MeatController.TrySpawnMeat at the given location.
        meatController.TrySpawnMeat(location);
    }

    public void TryToDoTrick(Trick dragonTrick)
    {
        trainingController.TryToUseTrick(dragonTrick);
    }

    public bool TryToHunt()
    {
        return huntController.TryToHunt();
    }
}
