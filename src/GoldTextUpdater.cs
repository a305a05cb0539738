/*
 * Shows the current gold, truncated to an int, through the ScoreTextUpdater base. The value is set
 * at once on enable, then moved toward the new value on each OnGoldChange. Non-zero changes also
 * raise OnGoldTextUpdate with the base's UpdateDelay, which the icon animator uses as its scale
 * time.
 */
using System;
using UnityEngine;

public class GoldTextUpdater : ScoreTextUpdater {
	[SerializeField] private GoldController goldController;
	public static Action<float> OnGoldTextUpdate;

	private void OnEnable() {
		Debug.Log("Update gold text " + (int)goldController.GetCurrentGold());
		UpdateScoreInstantly((int)goldController.GetCurrentGold());
		GoldController.OnGoldChange += UpdateGoldText;
	}

	private void OnDisable() {
		GoldController.OnGoldChange -= UpdateGoldText;
	}

	private void UpdateGoldText(float goldIncrease) {
		// Negative totals are shown as 0.
		UpdateScoreTo(Mathf.Max(0, (int)goldController.GetCurrentGold()));
		if (goldIncrease != 0) {
			TriggerOnGoldTextUpdate();
		}
	}

	private void TriggerOnGoldTextUpdate() {
		OnGoldTextUpdate?.Invoke(UpdateDelay);
	}
}
