/*
 * Displays the gold, meat and XP a hunt will pay, plus a bonus banner while the reward is
 * ad-upgraded. ShowReward or a finished ad sets that flag. Withdrawing the reward or HideReward
 * clears it. Of the three amounts, only meat depends on the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class HuntRewardsTexts : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI goldText;
    [SerializeField] private TextMeshProUGUI meatText;
    [SerializeField] private TextMeshProUGUI xpText;
    [SerializeField] private HuntController huntController;
    [SerializeField] private GameObject bountifulLands;

    private bool isAdUpgraded;

    /// <summary>
    /// Subscribed in Start and removed in OnDestroy, so the panel keeps hearing events while
    /// hidden.
    /// </summary>
    private void Start()
    {
        UnityAdsPlacement.OnAdFinished += UpgradeReward;
        HuntController.OnWithdrawReward += DowngradeReward;
    }

    private void OnDestroy()
    {
        UnityAdsPlacement.OnAdFinished -= UpgradeReward;
        HuntController.OnWithdrawReward -= DowngradeReward;
    }

    private void UpgradeReward()
    {
        isAdUpgraded = true;
        UpdateTexts();
        ToggleBountifulGO();
    }

    private void DowngradeReward()
    {
        // Clears only the flag; texts and banner keep their state until the next show or upgrade.
        isAdUpgraded = false;
    }

    public void ShowReward(bool adUpgraded)
    {
        isAdUpgraded = adUpgraded;
        gameObject.SetActive(true);
        UpdateTexts();
        ToggleBountifulGO();
    }

    public void HideReward()
    {
        gameObject.SetActive(false);
        DowngradeReward();
    }

    private void ToggleBountifulGO()
    {
        bountifulLands.SetActive(isAdUpgraded);
    }

    private void UpdateTexts()
    {
        UpdateTextFields();
        if (gameObject.activeSelf)
        {
            // Texts are written immediately and again one frame later; a coroutine needs an active
            // object, so a hidden panel gets only the immediate write.
            StartCoroutine(UpdateTextsAsync());
        }
    }

    private void UpdateTextFields()
    {
        goldText.text = huntController.GetGoldToAdd() + "x";
        meatText.text = huntController.GetMeatToAdd(isAdUpgraded) + "x";
        xpText.text = "+" + huntController.GetXpToAdd() + " XP";
    }

    private IEnumerator UpdateTextsAsync()
    {
        yield return null;
        UpdateTextFields();
    }
}
