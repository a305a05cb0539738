/*
 * Keeps the player's gold as a float, loads it from PlayerPrefs on Awake and writes it back after
 * every change. AddGold and TryToUseMoney each change the amount, raise OnGoldChange with the
 * signed difference, then save. Upgrade sets the income multiplier, which applies only to
 * additions.
 */
using System;
using UnityEngine;

public class GoldController : MonoBehaviour {
	[Header("Debug")]
	[SerializeField] private float currentGold;
	[SerializeField] [Range(1f, 2f)] private float upgradedIncomeMultiplier = 1f;

	public static event Action<float> OnGoldChange;

	private readonly string goldAmountKey = "goldAmount";
	private void Awake() {
		// On the first run nothing is stored, so the serialized starting value is saved as the
		// initial amount.
		if (!PlayerPrefs.HasKey(goldAmountKey)) {
			SaveGold();
		} else {
			currentGold = PlayerPrefs.GetFloat(goldAmountKey);
		}
	}

	public void AddGold(float moneyToAdd) {
		// The stored gold grows by amount times multiplier, and the event tells that change: 10 at
		// 1.5 adds 15.
		currentGold += moneyToAdd * upgradedIncomeMultiplier;
		TriggerGoldChange(moneyToAdd * upgradedIncomeMultiplier);
		SaveGold();
	}

	private void TriggerGoldChange(float goldChange) {
		OnGoldChange?.Invoke(goldChange);
	}

	public bool TryToUseMoney(float cost) {
		if (HaveEnoughMoney(cost)) {
			currentGold -= cost;
			TriggerGoldChange(-cost);
			SaveGold();
			return true;
		} else {
			return false;
		}
	}

	public bool HaveEnoughMoney(float cost) {
		// Equal amounts pass: a cost of 20 with 20 gold is enough, and the purchase leaves 0.
		return cost <= currentGold;
	}

	public float GetCurrentGold() {
		return currentGold;
	}

	private void SaveGold() {
		PlayerPrefs.SetFloat(goldAmountKey, currentGold);
	}

	public void Upgrade(float upgradedValue) {
		upgradedIncomeMultiplier = upgradedValue;
	}
}
