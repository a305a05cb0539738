/*
 * Starts a balance lookup for the configured address on Start. When the lookup returns, it works
 * out the donated share and lowers the ad chance by the same fraction.
 */
using TMPro;
using UnityEngine;

public class BtcDonationController : MonoBehaviour
{
    [SerializeField]
    private string btcAddress;
    [SerializeField]
    private BtcBalance btcBalance;
    [SerializeField]
    private TextMeshProUGUI percentDonatedText;
    [Header("Debug")]
    [SerializeField]
    private int satoshiReceived;
    [SerializeField]
    private float btcReceived;
    [SerializeField]
    private int percentDonated;

    private void Start()
    {
        StartCoroutine(btcBalance.GetTotalReceivedAsync(btcAddress, UpdateBalance));
    }

    /// <summary>
    /// Satoshi are converted to BTC by dividing by 10^8. For example, 150000 satoshi is 0.0015 BTC,
    /// CeilToInt(0.15) shows 1%, and ChanceToShowAd becomes 0.9985.
    /// </summary>
    private void UpdateBalance(int satoshiReceived)
    {
        this.satoshiReceived = satoshiReceived;
        btcReceived = satoshiReceived / Mathf.Pow(10, 8);
        percentDonated = Mathf.CeilToInt(btcReceived * 100);
        percentDonatedText.text = percentDonated.ToString() + "%";
        AdController.ChanceToShowAd = 1 - btcReceived;
    }

    public string GetAddress()
    {
        return btcAddress;
    }

    public float GetPercentDonated()
    {
        return percentDonated;
    }
}
