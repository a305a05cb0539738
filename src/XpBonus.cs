/*
 * Grants bonus XP for petting the dragon soon after a trick. Each OnTrained resets a timer to 0. A
 * pet while the timer is below allowedDelay awards bonusForPetting and pushes the timer to
 * allowedDelay, so each trick allows one bonus.
 */
using System;
using UnityEngine;

public class XpBonus : MonoBehaviour {
	[SerializeField] LevelController levelController;
	[SerializeField] [Range(0, 10)] int bonusForPetting;
	[SerializeField] [Range(15, 20)] float allowedDelay;

	/// <summary>
	/// Starting at 100, above the allowed range, means no bonus is given before the first trick.
	/// </summary>
	float currentDelay = 100;
	public static Action OnXpBonus;

	private void OnEnable() {
		AnimationController.OnPetDragon += DragonPetted;
		TrainingController.OnTrained += DragonTrained;
	}

	private void OnDisable() {
		AnimationController.OnPetDragon -= DragonPetted;
		TrainingController.OnTrained -= DragonTrained;
	}

	private void DragonPetted() {
		if(currentDelay < allowedDelay) {
			AddBonusXp();
		}
	}

	private void AddBonusXp() {
		levelController.AddXP(bonusForPetting);
		currentDelay = allowedDelay;
		OnXpBonus?.Invoke();
	}

	private void DragonTrained(Trick trick) {
		currentDelay = 0;
	}

	private void Update() {
		currentDelay += Time.deltaTime;
	}
}
