/*
 * Computes and pays a hunt's reward: fixed XP, gold scaled by the player's level and by upgrades,
 * and a meat count supplied by the caller.
 */
using System;
using UnityEngine;

[Serializable]
public class HuntReward {
	[SerializeField] [Range(0, 100)] int baseXP;
	[SerializeField] [Range(0, 100)] int baseGold;

	[SerializeField] [Range(0, 2)] float goldMultiplierLevel;

	[SerializeField] LevelController levelController;
	[SerializeField] GoldController goldController;
	[SerializeField] MeatController meatController;
	[SerializeField] HuntController huntController;

	[SerializeField] bool goldRewardUpgraded;

	[SerializeField] [Range(0, 1)] float goldRewardMultiplier = 1.2f;

	public void WriteGold() {
		// Logs the unmodified gold per hunt for levels 0 to 39 as a reference table.
		for (int i = 0; i < 40; i++) {
			Debug.LogWarning("Gold per hunt: " + (float)(baseGold * Math.Pow(goldMultiplierLevel, i)));
		}
	}

	public void WithdrawReward(bool isAdUpgraded, int meatsPerHunt) {
		// XP goes through LevelController.AddXP, which applies its own upgrade multiplier, so the
		// amount awarded can exceed baseXP.
		levelController.AddXP(baseXP);

		goldController.AddGold(GetGoldToAdd(isAdUpgraded));

		meatController.AddMeat(meatsPerHunt);
	}

	public void UpgradeGoldReward() {
		goldRewardUpgraded = true;
	}

	public int GetGoldToAdd(bool isAdUpgraded) {
		int currentLevel = levelController.GetLevel();
		// Example: baseGold 10 with multiplier 1.5 at level 2 gives 22.5. The treasure upgrade
		// then multiplies by goldRewardMultiplier and an ad by AdController's multiplier, and the
		// result is truncated, to 22 if neither applies.
		double reward = baseGold * Math.Pow(goldMultiplierLevel, currentLevel);
		if (goldRewardUpgraded) {
			reward *= goldRewardMultiplier;
		}
		if (isAdUpgraded) {
			reward *= AdController.adRewardGoldMultiplier;
		}

		return (int)reward;
	}

	public int GetXpToAdd() {
		return baseXP;
	}
}
