/*
 * A message shown when opening tricks, training or hunting fails. It picks cooldown or energy
 * texts and activates itself. After hideDelay seconds it plays an out animation, and HideFromAnim
 * deactivates it. Init must run first, because it subscribes to the failure events and hides the
 * object. The subscriptions last until destruction.
 */
using UnityEngine;
using TMPro;

public class NotEnoughMessage : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI titleTextField;
    [SerializeField] TextMeshProUGUI helpTextField;
    [SerializeField] string cooldownTitleText;
    [SerializeField] string cooldownHelpText;
    [SerializeField] string energyTitleText;
    [SerializeField] string energyHelpText;
    [SerializeField] float hideDelay;
    [SerializeField] Animator animator;

    private float currentDelay;

    public void Init()
    {
        TricksModeView.OnFailToOpenTricksView += ShowMessage;
        TrainingController.OnFailToTrain += ShowMessage;
        HuntController.OnFailToHunt += ShowMessage;
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        TricksModeView.OnFailToOpenTricksView -= ShowMessage;
        TrainingController.OnFailToTrain -= ShowMessage;
        HuntController.OnFailToHunt -= ShowMessage;
    }

    private void ShowMessage(ResourceErrorNames errorName)
    {
        // Error names other than these two keep whatever texts were shown last.
        if (errorName == ResourceErrorNames.Cooldown)
        {
            titleTextField.text = cooldownTitleText;
            helpTextField.text = cooldownHelpText;
        }
        else if (errorName == ResourceErrorNames.Energy)
        {
            titleTextField.text = energyTitleText;
            helpTextField.text = energyHelpText;
        }
        TemporarilyActivateGO();
    }

    private void TemporarilyActivateGO()
    {
        currentDelay = 0;
        // Resetting the timer first makes a repeated failure restart the full display time.
        gameObject.SetActive(true);
    }

    private void Update()
    {
        currentDelay += Time.deltaTime;
        if (currentDelay >= hideDelay)
        {
            // Play is called again on every frame past the delay until the object is deactivated.
            animator.Play("ErrorMessageOut");
        }
    }

    public void HideFromAnim()
    {
        gameObject.SetActive(false);
    }
}
