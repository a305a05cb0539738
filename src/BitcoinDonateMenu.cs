/*
 * Shows a donation screen in place of another menu object and fills it with the donation
 * percentage and the address from BtcDonationController. Activate and Deactivate swap the active
 * states of the two objects, and while this screen is enabled the Android escape event closes it.
 * Copying puts the address on the clipboard and raises OnAddressCopied for any listeners.
 */
using UnityEngine;
using TMPro;
using System;

public class BitcoinDonateMenu : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI percentAdFreeText;
    [SerializeField]
    private TextMeshProUGUI btcAddressText;
    [SerializeField]
    private BtcDonationController btcDonationController;
    [SerializeField]
    private GameObject menuObj;

    public static Action OnAddressCopied;

    public void Activate()
    {
        menuObj.SetActive(false);
        gameObject.SetActive(true);
    }

    public void Deactivate()
    {
        menuObj.SetActive(true);
        gameObject.SetActive(false);
    }

    public void CopyAddressIntoMemory()
    {
        UniClipboard.SetText(btcDonationController.GetAddress());
        OnAddressCopied?.Invoke();
    }

    private void OnEnable()
    {
        // The texts are filled each time the screen shows, so a balance that arrived since shows.
        percentAdFreeText.text = btcDonationController.GetPercentDonated() + "% ad-free";
        btcAddressText.text = btcDonationController.GetAddress();

        // Subscribing here and unsubscribing in OnDisable means escape only closes this screen
        // while it is visible.
        AndroidEscape.OnEscapePressed += EscapePressed;
    }

    private void OnDisable()
    {
        AndroidEscape.OnEscapePressed -= EscapePressed;
    }

    private void EscapePressed()
    {
        Deactivate();
    }
}
