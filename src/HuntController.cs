/*
 * Runs a timed hunt. TryToHunt checks the cooldown, spends energy, starts a StopWatch and marks
 * the hunt active in HuntPlayerPrefs. Update then drives the progress bar until the watch
 * finishes, and the reward is shown. WithdrawReward pays gold, XP and meat through HuntReward and
 * clears the saved hunt state. Because the pending-reward flag lives in PlayerPrefs, Start shows
 * the reward again after a restart. A finished ad sets the saved ad-upgrade flag, which raises the
 * gold and meat payout.
 */
using System;
using UnityEngine;

public class HuntController : MonoBehaviour {
	[SerializeField] [Range(10, 30)] private float huntingDuration;
	[SerializeField] [Range(10f, 50)] private int energyCost;
	[SerializeField] private HuntReward huntReward;

	[SerializeField] private EnergyController energyController;

	[SerializeField] private HuntingActionController huntingActionController;
	[SerializeField] DelayedMaskedBar delayedMaskedBar;

	[SerializeField] HuntRewardsTexts huntRewardTexts;

	[SerializeField] GameObject hideDuringHuntObjects;

	[Header("Debug")]
	[SerializeField] bool isUpgradedFromTreasure;

	StopWatch stopWatch;
	HuntPlayerPrefs huntPlayerPrefs;

	public static Action<float> OnStartHunt;
	public static Action OnWithdrawReward;
	public static Action<ResourceErrorNames> OnFailToHunt;

	[SerializeField] [Range(10f, 60)] float huntCooldown = 50;
	TimeController timeController;

	private void Start() {
		// The cooldown start time is persisted under this key, so the cooldown carries over
		// between sessions.
		timeController = new TimeController("huntCooldown");

		huntReward.WriteGold();

		huntPlayerPrefs = new HuntPlayerPrefs();
		// The flag is set as soon as a hunt starts, so a hunt interrupted by quitting is treated
		// here as finished and its reward is shown straight away.
		if (huntPlayerPrefs.CanWithdrawReward()) {
			Debug.LogError("Can withdraw reward");

			SpawnReward();
		}

		UnityAdsPlacement.OnAdFinished += UpgradeRewardFromAd;
	}

	private void OnDestroy() {
		UnityAdsPlacement.OnAdFinished -= UpgradeRewardFromAd;
	}

	private void UpgradeRewardFromAd() {
		huntPlayerPrefs.UpgradeReward();
	}

	public bool TryToHunt() {
		// Cooldown is checked before energy, so energy is spent only once the cooldown has passed;
		// CanUseHunt spends it as part of the check.
		if (!CanUseHunt()) {
			return false;
		}

		// The cooldown clock is reset here, so the cooldown counts from the start of the hunt
		// rather than its end.
		timeController.SetLastWithdrawnTimeToNow();
		stopWatch = new StopWatch(huntingDuration);
		huntingActionController.ActivateHunting();
		// Writes the rolled meat count before any reward can be withdrawn; the treasure upgrade
		// widens the roll.
		huntPlayerPrefs.ActivateHunt(isUpgradedFromTreasure);

		delayedMaskedBar.ResetBar();
		delayedMaskedBar.gameObject.SetActive(true);
		hideDuringHuntObjects.SetActive(false);
		TriggerStartHunt();
		return true;
	}

	private bool CanUseHunt() {
		if (IsOnCooldown()) {
			TriggerHuntFail(ResourceErrorNames.Cooldown);

			return false;
		}
		if (!energyController.TryToUseEnergy(energyCost)) {
			TriggerHuntFail(ResourceErrorNames.Energy);

			return false;
		}

		return true;
	}

	void TriggerHuntFail(ResourceErrorNames errorName) {
		OnFailToHunt?.Invoke(errorName);
	}

	private void TriggerStartHunt() {
		// The gold preview uses the player's level and the saved ad flag at start time.
		// WithdrawReward recalculates, so a level-up or an ad in between changes the paid amount.
		OnStartHunt?.Invoke(GetGoldToAdd());
	}

	public void WithdrawReward() {
		huntRewardTexts.HideReward();
		hideDuringHuntObjects.SetActive(true);
		// The reward is paid before the saved flags are cleared, because GetGoldToAdd and
		// GetMeatToAdd read those flags.
		huntReward.WithdrawReward(huntPlayerPrefs.IsAdUpgradedReward(), GetMeatToAdd(huntPlayerPrefs.IsAdUpgradedReward()));

		huntPlayerPrefs.WithdrawReward();
		TriggerWithdrawReward();
	}

	private void TriggerWithdrawReward() {
		OnWithdrawReward?.Invoke();
	}

	public void UpgradeMeatFromTreasure() {
		isUpgradedFromTreasure = true;
	}

	public void UpgradeGoldFromTreasure() {
		huntReward.UpgradeGoldReward();
	}

	public bool IsUpgradedFromTreasure() {
		return isUpgradedFromTreasure;
	}

	private void SpawnReward() {
		huntRewardTexts.ShowReward(huntPlayerPrefs.IsAdUpgradedReward());
		delayedMaskedBar.gameObject.SetActive(false);
	}

	private void Update() {
		if(stopWatch == null) {
			return;
		}

		// IsJustFinished is true on one frame only, so FinishHunting runs once. On later frames
		// the else branch keeps passing a progress capped at 1.
		if(stopWatch.IsJustFinished()) {
			FinishHunting();
		} else {
			delayedMaskedBar.UpdateBarPositionGradually(stopWatch.Progress(), 1);
		}
	}

	void FinishHunting() {
		huntingActionController.DeactivateHunt();

		SpawnReward();
	}

	public int GetHuntEnergyCost() {
		return energyCost;
	}

	public int GetGoldToAdd() {
		return huntReward.GetGoldToAdd(huntPlayerPrefs.IsAdUpgradedReward());
	}

	public int GetMeatToAdd(bool isAdUpgraded) {
		if(isAdUpgraded) {
			return huntPlayerPrefs.GetMeatsPerHunt() + AdController.adMeatBonus;
		} else {
			return huntPlayerPrefs.GetMeatsPerHunt();
		}
	}

	public int GetXpToAdd() {
		return huntReward.GetXpToAdd();
	}

	private bool IsOnCooldown() {
		// With no saved start time the stored string fails to parse and ticks are measured from
		// DateTime.MinValue, so the first hunt is not on cooldown.
		if (timeController.GetTicks() > huntCooldown) {
			return false;
		}

		return true;
	}

	public float CooldownProgress() {
		// Example: 25 seconds into a 50-second cooldown gives 0.5; anything past the cooldown caps
		// at 1.
		return Mathf.Min((float)timeController.GetTicks() / huntCooldown, 1);
	}
}
