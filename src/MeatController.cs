/*
 * Manages meat: a stock gained from hunts and spent when spawned through the candy feeder, the
 * energy each eaten meat gives, and a meat level bought with gold. An upgrade attempt moves all of
 * the player's whole gold into a saved hoard and spends from it once the level cost is reached, so
 * gold can build up over several attempts. Meat level and hoard persist in PlayerPrefs; the meat
 * stock and the spawning switch are kept only in memory.
 */
using System;
using UnityEngine;

public class MeatController : MonoBehaviour {
	[SerializeField] [Range(1, 20)] int baseEnergyPerMeat = 10;
	[SerializeField] [Range(0, 1)] float energyMultiplierPerLevel = 0.98f;

	[SerializeField] [Range(0, 30)] int baseCostPerMeatLevelUpgrade;
	[SerializeField] int maximumMeatLevel = 7;

	[SerializeField] EnergyController energyController;
	[SerializeField] CandyFeeder candyFeeder;
	[SerializeField] LevelController levelController;
	[SerializeField] GoldController goldController;
	[SerializeField] SpawnMeatBtn spawnMeatBtn;

	[Header("Debug")]
	[SerializeField] int meatLevel = 1;

	[SerializeField] bool wantToSpawnMeat;
	[SerializeField] int currentMeats;
	[SerializeField] int hoardedMeatGold;

	readonly string meatLevelKey = "meatLevel";
	readonly string hoardedMeatGoldName = "hoardedMeatGold";

	public static Action OnUpgradeMeat;
	public static Action OnTryToUpgradeMeat;

	private void Awake() {
		if (PlayerPrefs.HasKey(meatLevelKey)) {
			meatLevel = PlayerPrefs.GetInt(meatLevelKey);
		}

		// GetInt returns 0 when the key is absent, so a new player starts with an empty hoard.
		hoardedMeatGold = PlayerPrefs.GetInt(hoardedMeatGoldName);

		for (int i = 0; i < 40; i++) {
			int energyPerMeat = (int)(baseEnergyPerMeat * (Math.Pow(energyMultiplierPerLevel, i)));
			Debug.LogWarning("Energy per meat " + energyPerMeat);
		}
	}

	private void OnEnable() {
		CandyController.OnEatCandy += EatMeat;
	}

	private void OnDisable() {
		CandyController.OnEatCandy -= EatMeat;
	}

	private void EatMeat() {
		energyController.AddEnergy(GetEnergyPerMeat());
	}

	private int GetEnergyPerMeat() {
		// Example: base 10 with multiplier 0.98 at player level 2 gives 9.604, truncated to 9, and
		// meat level 3 brings the result to 12.
		int MeatEnegryWithoutLevel = (int)(baseEnergyPerMeat * (Math.Pow(energyMultiplierPerLevel, levelController.GetLevel())));
		return MeatEnegryWithoutLevel + meatLevel;
	}

	public void TrySpawnMeat(Vector3 location) {
		Debug.Log("Try to spawn candy");
		if (!wantToSpawnMeat) {
			return;
		}

		// Meat is spent only while feeding is switched on and stock remains.
		if (currentMeats > 0) {
			candyFeeder.SpawnCandy(location);
			currentMeats -= 1;
			spawnMeatBtn.TryToHideButton();
		}
	}

	public void TryToUpgradeMeatLevel() {
		TriggerTryToUpgradeMeat();
		// The same cap as IsUpgradeAvailable.
		if(maximumMeatLevel <= meatLevel) {
			return;
		}
	
		// Only the whole-number part of the gold is moved, so the fraction stays with
		// GoldController: 57.8 gold moves 57.
		int moneyToGiveToMeatController = (int)goldController.GetCurrentGold();
		goldController.TryToUseMoney(moneyToGiveToMeatController);

		hoardedMeatGold += moneyToGiveToMeatController;

		TryToBuyUpgrade();

		// The hoard is saved after the purchase, so the stored value reflects any amount spent.
		SaveHoardedMeat();
	}

	void TriggerTryToUpgradeMeat() {
		OnTryToUpgradeMeat?.Invoke();
	}

	private void TryToBuyUpgrade() {
		// Example: a base cost of 10 at meat level 2 needs 30, so a hoard of 45 buys one level and
		// keeps 15. At most one level is bought per call.
		if (GetMeatLevelUpgradeCost() <= hoardedMeatGold) {
			hoardedMeatGold -= GetMeatLevelUpgradeCost();

			meatLevel += 1;
			SaveMeatLevel();
			TriggerUpgradeMeat();
		}
	}

	void SaveHoardedMeat() {
		PlayerPrefs.SetInt(hoardedMeatGoldName, hoardedMeatGold);
	}

	public int GetHoardedMeatGold() {
		return hoardedMeatGold;
	}

	void TriggerUpgradeMeat() {
		OnUpgradeMeat?.Invoke();
	}

	private void SaveMeatLevel() {
		PlayerPrefs.SetInt(meatLevelKey, meatLevel);
	}

	public int GetMeatLevelUpgradeCost() {
		return baseCostPerMeatLevelUpgrade + baseCostPerMeatLevelUpgrade * meatLevel;
	}

	public int GetMeatLevel() {
		return meatLevel;
	}

	public void SetMeatSpawningActive(bool makeActive) {
		wantToSpawnMeat = makeActive;
	}
	public bool IsFeeding() {
		return wantToSpawnMeat;
	}

	public bool IsUpgradeAvailable() {
		return meatLevel < maximumMeatLevel;
	}

	public void AddMeat(int meatToAdd) {
		currentMeats += meatToAdd;
		spawnMeatBtn.TryToShowButton();
	}

	public int GetCurrentMeats() {
		return currentMeats;
	}
}
