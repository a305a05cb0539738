/*
 * Tracks the player's level and the XP toward the next level, loading both from PlayerPrefs on
 * Awake and saving them after changes. AddXP scales the gain, raises OnXpAdded, then calls
 * TryToLevelUp. A level-up subtracts the requirement and raises OnLevelUp. The requirement grows
 * geometrically: xpRequiredBase times xpMultiplierPerLevel to the power of the current level.
 */
using System;
using UnityEngine;

public class LevelController : MonoBehaviour {
	[SerializeField] [Range(0, 2)] float xpMultiplierPerLevel;

	[Header("Debug")]
	[SerializeField] int currentXp;
	[SerializeField] LevelViewController levelViewController;

	public static Action<int> OnXpAdded;
	public static Action<int> OnLevelUp;

	[SerializeField] int xpRequiredBase = 100;
	[SerializeField] int maxLevel = 40;
	[SerializeField] int currentLevel = 1;
	[SerializeField] float xpUpgradeMultiplier = 1;

	readonly string currentXpKey = "currentXp";
	readonly string currentLevelKey = "currentLevel";

	private void Awake() {
		WriteLevelXpRequirement();

		if (PlayerPrefs.HasKey(currentXpKey)) {
			currentXp = PlayerPrefs.GetInt(currentXpKey);
		} else {
			SaveCurrentXp();
		}

		if(PlayerPrefs.HasKey(currentLevelKey)) {
			currentLevel = PlayerPrefs.GetInt(currentLevelKey);
		} else {
			SaveCurrentLevel();
		}
	}

	private void WriteLevelXpRequirement() {
		for (int i = 0; i < 40; i++) {
			Debug.LogWarning("Xp REQUIRED level: " + (float)(xpRequiredBase * Math.Pow(xpMultiplierPerLevel, i)));
		}
	}

	public void AddXP(int xpToAdd) {
		// Example: 15 XP with a multiplier of 1.5 gives 22.5, floored to 22.
		xpToAdd = Mathf.FloorToInt(xpToAdd * xpUpgradeMultiplier);
		currentXp += xpToAdd;
		TriggerOnXpAdded(xpToAdd);

		SaveCurrentXp();

		TryToLevelUp();
	}

	private void TriggerOnXpAdded(int xpToAdd) {
		OnXpAdded?.Invoke(xpToAdd);
	}

	public void TryToLevelUp() {
		var xpRequiredToLevelUp = GetXpRequiredToLevelUp();
		// At most one level is gained per call, so XP beyond the next requirement stays in
		// currentXp until the next AddXP.
		if (xpRequiredToLevelUp <= currentXp) {
			if (currentLevel < maxLevel) {
				currentLevel += 1;
				currentXp -= xpRequiredToLevelUp;

				TriggerOnLevelUp();

				SaveCurrentLevel();
				SaveCurrentXp();
			} else {
				// At maxLevel the XP is held at the requirement instead of rising further.
				currentXp = xpRequiredToLevelUp;
			}
		}
	}

	void TriggerOnLevelUp() {
		OnLevelUp?.Invoke(currentLevel);
	}

	public int GetPreviousXpRequiredToLevelUp() {
		// Gives the requirement of the level just completed, since currentLevel has already been
		// increased. Example: base 100 and multiplier 1.2 at level 3 give 144.
		return (int)(xpRequiredBase * (Math.Pow(xpMultiplierPerLevel, currentLevel - 1)));
	}

	public void Upgrade(float xpUpgradeMultiplier) {
		this.xpUpgradeMultiplier = xpUpgradeMultiplier;
	}

	public int GetXpRequiredToLevelUp() {
		// With the same numbers, level 1 gives 120.
		return (int)(xpRequiredBase * (Math.Pow(xpMultiplierPerLevel, currentLevel)));
	}

	public int GetCurrentXp() {
		return currentXp;
	}

	public int GetLevel() {
		return currentLevel;
	}

	void SaveCurrentXp() {
		PlayerPrefs.SetInt(currentXpKey, currentXp);
	}

	void SaveCurrentLevel() {
		PlayerPrefs.SetInt(currentLevelKey, currentLevel);
	}
}
