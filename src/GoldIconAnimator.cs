/*
 * Plays a scale animation on the gold icon each time the gold text reports an update, then returns
 * to the default state after the delay that the event carries.
 */
using System.Collections;
using UnityEngine;

public class GoldIconAnimator : MonoBehaviour {
	[SerializeField] private Animator animator;

	private void OnEnable() {
		GoldTextUpdater.OnGoldTextUpdate += AnimateIcon;
		animator.Play("goldIconDefault");
	}

	private void OnDisable() {
		GoldTextUpdater.OnGoldTextUpdate -= AnimateIcon;
	}

	private void AnimateIcon(float delay) {
		StartCoroutine(AnimateIconAsync(delay));
	}

	private IEnumerator AnimateIconAsync(float delay) {
		animator.Play("goldIconScale");
		yield return new WaitForSeconds(delay);
		animator.Play("goldIconDefault");
	}
}
