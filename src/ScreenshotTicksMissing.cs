using TMPro;
using UnityEngine;

public class ScreenshotTicksMissing : MonoBehaviour
{
    [SerializeField] private EnergyBonus energyBonus;
    [SerializeField] private TextMeshProUGUI textField;

    private float currentDelay;
    private float delayUpdate = 10f;

    private void Start()
    {
        UpdateText();    
    }

    private void Update()
    {
        // The text is refreshed every delayUpdate seconds, 10 by default, instead of every frame.
        currentDelay += Time.deltaTime;

        if (currentDelay >= delayUpdate)
        {
            currentDelay = 0;
            UpdateText();
        }
    }
    
    private void UpdateText()
    {
        // The value is split as seconds. For example, 7500 gives 2 hours and 125 - 120 = 5
        // minutes. Under one hour, the text is hidden; this object keeps refreshing it.
        double ticksMissing = energyBonus.GetTicksToScreenshotBonus();
        
        float hoursMissing = (int)(ticksMissing / 60 / 60);
        float minutesMissing = (int)(ticksMissing / 60 - hoursMissing * 60);
        
        if (hoursMissing> 0)
        {
            textField.text = "(next bonus in " + hoursMissing.ToString("0") + " hours, " + minutesMissing.ToString()+" minutes)";
            textField.gameObject.SetActive(true);
        }
        else
        {
            textField.gameObject.SetActive(false);
        }
    }
}
