/*
 * Shows LevelController's state in the UI: a delayed bar shows current XP against the next
 * requirement, and a text shows the level. On a level-up a coroutine fills the bar to the end,
 * waits, raises OnLevelUpFinished, blinks the bar image five times, then resets the bar and fills
 * it with the leftover XP.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelViewController : MonoBehaviour {
	[SerializeField] private LevelController levelController;
	[SerializeField] private DelayedMaskedBar delayedMaskedBar;

	[SerializeField] TextMeshProUGUI levelText;
	[SerializeField] Image levelBarImage;

	public static Action OnLevelUpFinished;

	private void Start() {
		MoveWithXpBar(0);
		UpdateLevelText();
	}

	private void OnEnable() {
		LevelController.OnXpAdded += MoveWithXpBar;
		LevelController.OnLevelUp += LevelUp;
		// Restores full opacity in case a blink left the image transparent when the object was
		// disabled.
		levelBarImage.color = new Color32(255, 255, 255, 255);
	}

	private void OnDisable() {
		LevelController.OnXpAdded -= MoveWithXpBar;
		LevelController.OnLevelUp -= LevelUp;
	}

	void MoveWithXpBar(int xpAdded) {
		// The argument is ignored; both values are read from the controller at call time.
		delayedMaskedBar.UpdateBarPositionGradually(levelController.GetCurrentXp(), levelController.GetXpRequiredToLevelUp());
	}

	void LevelUp(int newLevel) {
		StartCoroutine(UpdateBarLevelUpAsync());
		UpdateLevelText();
	}

	void UpdateLevelText() {
		levelText.text = "Level: " + levelController.GetLevel();
	}

	IEnumerator UpdateBarLevelUpAsync() {
		// LevelController has already moved to the new level when OnLevelUp fires, so the previous
		// requirement is the one that was just filled.
		int xpRequired = levelController.GetPreviousXpRequiredToLevelUp();
		delayedMaskedBar.UpdateBarPositionGradually(xpRequired, xpRequired);
		yield return new WaitForSeconds(0.5f);

		TriggerLevelUpFinished();
		for (int i = 0; i < 5; i++) {
			levelBarImage.color = new Color32(255, 255, 255, 0);
			yield return new WaitForSeconds(0.1f);

			levelBarImage.color = new Color32(255, 255, 255, 255);
			yield return new WaitForSeconds(0.1f);
		}

		delayedMaskedBar.ResetBar();
		MoveWithXpBar(0);
	}

	void TriggerLevelUpFinished() {
		OnLevelUpFinished?.Invoke();
	}
}
