/*
 * Writes the hunt's energy cost into the label once, at Start, with no later refresh.
 */
using UnityEngine;
using TMPro;

public class HuntEnergyText : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI energyText;
    [SerializeField] private HuntController huntController;

    void Start()
    {
        energyText.text = huntController.GetHuntEnergyCost().ToString();
    }
}
