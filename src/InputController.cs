/*
 * Routes taps to game actions by the layer of the collider that was hit. It listens to
 * OnTapEventInvoker.OnTap while enabled. A tap is dropped whenever the UI blocker says the UI is
 * in the way. Otherwise the layer is checked against the ground, dragon, egg and treasure masks,
 * in that order, and the first match wins. Ground taps try to spawn candy at the hit point, dragon
 * taps try to pet the dragon, egg taps crack the egg, and treasure taps open its explanation.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InputController : MonoBehaviour
{
    [SerializeField] private GameMechanics gameMechanics;
    [SerializeField] private EggCracker eggCracker;
    [SerializeField] private TreasureExplanation treasureExplanation;

    [SerializeField] private LayerMask groundLayerMask;
    [SerializeField] private LayerMask dragonLayerMask;
    [SerializeField] private LayerMask eggLayerMask;
    [SerializeField] private LayerMask treasureLayerMask;

    [SerializeField] private UiRayBlocker uiRayBlocker;

    private void OnEnable()
    {
        OnTapEventInvoker.OnTap += UserTapped;
    }

    private void OnDisable()
    {
        OnTapEventInvoker.OnTap -= UserTapped;
    }

    private void UserTapped(RaycastHit raycastHit)
    {
        if (uiRayBlocker.IsUiBlockingTap())
        {
            return;
        }

        // A layer that matches none of the four masks is ignored.
        int layerOfObject = raycastHit.collider.gameObject.layer;
    
        // If a layer sits in several masks, the earlier branch takes it, with ground first.
        if (groundLayerMask.Contains(layerOfObject))
        {
            ClickOnGround(raycastHit);
        }
        else if (dragonLayerMask.Contains(layerOfObject))
        {
            ClickOnDragon(raycastHit);
        }
        else if (eggLayerMask.Contains(layerOfObject))
        {
            eggCracker.EggTap();
        }
        else if (treasureLayerMask.Contains(layerOfObject))
        {
            treasureExplanation.TappedOnTreasure();
        }
    }
    
    private bool UiBlocksRaycast()
    {
        if (Input.touchCount > 0)
        {
            if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
            {
                Debug.LogWarning("hit UI, ignoring...");
                return true;
            }
        }
        
        if (EventSystem.current.IsPointerOverGameObject())
        {
            Debug.LogWarning("hit UI, ignoring...");
            return true;
        }

        return false;
    }
    
    private void ClickOnGround(RaycastHit raycastHit)
    {
        // Candy is attempted at the world-space point where the ray hit the ground.
        gameMechanics.TryToSpawnCandy(raycastHit.point);
    }

    private void ClickOnDragon(RaycastHit raycastHit)
    {
        gameMechanics.TryToPetDragon();
    }
    
    private void ClickOnEgg(RaycastHit raycastHit)
    {
        gameMechanics.TryToPetDragon();
    }
    
}
