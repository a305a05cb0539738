/*
 * Buy button for the next meat level: a press asks the meat controller to upgrade, then the bar
 * shows hoarded meat gold against the upgrade cost and the label shows that cost. When no upgrade
 * is available, the button deactivates itself.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class UpgradeMeatBtn : MonoBehaviour, IPointerDownHandler
{
    [SerializeField] TextMeshProUGUI textField;
    [SerializeField] MeatController meatController;
    [SerializeField] DelayedMaskedBar delayedMaskedBar;

    public void OnPointerDown(PointerEventData eventData)
    {
        meatController.TryToUpgradeMeatLevel();
        UpdatePrice();
    }

    private void Start()
    {
        UpdatePrice();
    }

    private void UpdatePrice()
    {
        // The bar is updated before the availability check, so it still refreshes on the call that
        // hides the button.
        delayedMaskedBar.UpdateBarPositionGradually(meatController.GetHoardedMeatGold(), meatController.GetMeatLevelUpgradeCost());
        if (meatController.IsUpgradeAvailable())
        {
            textField.text = meatController.GetMeatLevelUpgradeCost().ToString();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
