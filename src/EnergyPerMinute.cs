/*
 * Shows how many whole minutes the energy controller needs to refill, and shows the text only
 * while current energy is below 40. The text is recomputed on enable and on treasure upgrades,
 * energy updates, failed energy use and low-energy events.
 */
using UnityEngine;
using TMPro;

public class EnergyPerMinute : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI textField;
    [SerializeField] private EnergyController energyController;

    private void OnEnable() 
    {
        UpdateText();
        TreasuresController.OnUpgradeTreasure += UpdateTextsFromEvent;
        EnergyController.OnEnergyUpdate += UpdateTextsFromEvent;
        EnergyController.OnFailToUseEnergy += UpdateText;
        EnergyController.OnEnergyBecameLow += UpdateText;
    }

    private void OnDisable()
    {
        TreasuresController.OnUpgradeTreasure -= UpdateTextsFromEvent;
        EnergyController.OnEnergyUpdate -= UpdateTextsFromEvent;
        EnergyController.OnFailToUseEnergy -= UpdateText;
        EnergyController.OnEnergyBecameLow -= UpdateText;
    }

    /// <summary>
    /// Lets int-carrying events call the parameterless refresh; the value they pass is ignored.
    /// </summary>
    private void UpdateTextsFromEvent(int obj)
    {
        UpdateText();
    }

    private void UpdateText()
    {
        if (energyController.GetCurrentEnergy() < 40)
        {
            textField.gameObject.SetActive(true);
        }
        else
        {
            textField.gameObject.SetActive(false);
        }
        Debug.Log("Missing energy " + energyController.GetMissingEnergy());
        // Missing energy divided by energy per minute, truncated; 30 missing at 0.1 per second
        // gives 30 / 6 = 5 minutes.
        int minutesToRegenerate = (int)(energyController.GetMissingEnergy() / (energyController.GetEnergyPerSecond() * 60f));
        textField.text = "(<color=yellow>" + minutesToRegenerate + " minutes</color> to full energy)";
    }
}
