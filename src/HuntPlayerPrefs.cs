/*
 * Stores the current hunt's state in PlayerPrefs: whether a reward is waiting, whether an ad
 * upgraded it, and how many meats it gives. ActivateHunt fills this state when a hunt starts, and
 * WithdrawReward sets all three values to 0.
 */
using UnityEngine;

public class HuntPlayerPrefs {
	readonly string canWithdrawReward = "canWithdrawReward";
	readonly string isAdUpgradedReward = "isUpgradedReward";

	readonly string meatsPerHuntName = "meatsPerHunt";

	public HuntPlayerPrefs() {
		// The first run writes zeros, so later reads find stored keys.
		if (!PlayerPrefs.HasKey(canWithdrawReward)) {
			WithdrawReward();
		}
	}

	public void UpgradeReward() {
		PlayerPrefs.SetInt(isAdUpgradedReward, 1);
	}

	public void ActivateHunt(bool isTreasureUpgraded) {
		PlayerPrefs.SetInt(canWithdrawReward, 1);
		SaveMeatsPerHunt(isTreasureUpgraded);
	}

	void SaveMeatsPerHunt(bool isTreasureUpgraded) {
		int meatsCount = 0;
		if(isTreasureUpgraded) {
			// Unity's integer Random.Range excludes the upper bound, so an upgraded hunt rolls 1
			// to 4 meats and a normal one 1 to 3.
			meatsCount = Random.Range(1, 5);
		} else {
			meatsCount = Random.Range(1, 4);
		}

		PlayerPrefs.SetInt(meatsPerHuntName, meatsCount);
	}

	public void WithdrawReward() {
		PlayerPrefs.SetInt(canWithdrawReward, 0);
		PlayerPrefs.SetInt(isAdUpgradedReward, 0);
		PlayerPrefs.SetInt(meatsPerHuntName, 0);
	}

	public bool CanWithdrawReward() {
		int canWithdraw = PlayerPrefs.GetInt(canWithdrawReward);
		return canWithdraw == 1;
	}

	public bool IsAdUpgradedReward() {
		int isAdUpgraded = PlayerPrefs.GetInt(isAdUpgradedReward);
		return isAdUpgraded == 1;
	}

	public int GetMeatsPerHunt() {
		return PlayerPrefs.GetInt(meatsPerHuntName);
	}
}
