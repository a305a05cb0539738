/*
 * Forwards a tap on this UI element to the game's hunt attempt and, every frame, redraws a masked
 * bar from the hunt controller's cooldown progress.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ActivateHuntButton : MonoBehaviour, IPointerDownHandler
{
    [SerializeField] private GameMechanics gameMechanics;
    [SerializeField] private MaskedBar maskedBar;
    [SerializeField] private HuntController huntController;
    
    public void OnPointerDown(PointerEventData eventData)
    {
        Debug.Log("TAP TAP");
        gameMechanics.TryToHunt();
    }

    private void Update()
    {
        // Polled every frame rather than driven by events, so the bar follows the cooldown
        // continuously.
        maskedBar.UpdateBarPosition(CooldownProgress(), 1);
    }

    private float CooldownProgress()
    {
        return huntController.CooldownProgress();
    }
}
