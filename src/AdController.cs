using System;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Sits on the hunt reward panel: each time the reward shows, an ad is offered with chance
/// ChanceToShowAd while the reward is not yet raised by an ad. Watching it to the end raises the
/// reward.
/// </summary>
public class AdController : MonoBehaviour
{
    /// <summary>
    /// 1 until a donation lowers it.
    /// </summary>
    public static float ChanceToShowAd = 1;
    public static int adMeatBonus = 2;
    public static float adRewardGoldMultiplier = 2;

    public static event Action OnShowPrompt;

    [SerializeField] private GameObject adPrompt;
    [SerializeField] private UnityAdsPlacement unityAdsPlacement;

    private void OnEnable()
    {
        UnityAdsPlacement.OnAdFinished += HidePrompt;

        bool offerAd = !new HuntPlayerPrefs().IsAdUpgradedReward() && Random.value < ChanceToShowAd;
        adPrompt.SetActive(offerAd);
        if (offerAd)
        {
            OnShowPrompt?.Invoke();
        }
    }

    private void OnDisable()
    {
        UnityAdsPlacement.OnAdFinished -= HidePrompt;
    }

    public void WatchAd()
    {
        unityAdsPlacement.ShowRewardedAd();
    }

    private void HidePrompt()
    {
        adPrompt.SetActive(false);
    }
}
