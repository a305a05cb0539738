using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Plays a rewarded ad and raises OnAdFinished when it was watched to the end.
/// </summary>
public class UnityAdsPlacement : MonoBehaviour
{
    [SerializeField] private string gameId;
    [SerializeField] private string placementId = "rewardedVideo";

    public static event Action OnAdFinished;

    private void Start()
    {
        Advertisement.Initialize(gameId);
    }

    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady(placementId))
        {
            Advertisement.Show(placementId, new ShowOptions { resultCallback = HandleShowResult });
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            OnAdFinished?.Invoke();
        }
    }
}
