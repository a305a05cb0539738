/*
 * Persists a reference moment under a PlayerPrefs key as a string and reports the seconds elapsed
 * since then. UseTicks returns the elapsed seconds and restarts the count from now.
 */
using System;
using UnityEngine;

public class TimeController {
	DateTime lastWithdrawnDateTime;

	string prefabDataName = string.Empty;

	public TimeController(string prefabDataName) {
		this.prefabDataName = prefabDataName;

		lastWithdrawnDateTime = GetLastWithdrawnDate();
	}

	DateTime GetLastWithdrawnDate() {
		// When nothing is stored or parsing fails, TryParse leaves DateTime.MinValue, which makes
		// the elapsed time very large.
		DateTime.TryParse(PlayerPrefs.GetString(prefabDataName), out DateTime lastDateTime);
		return lastDateTime;
	}

	public void SetLastWithdrawnTimeToNow() {
		lastWithdrawnDateTime = DateTime.Now;
		SetLastWithdrawnDate(lastWithdrawnDateTime);
	}

	public double UseTicks() {
		var totalSeconds = GetTicks();
		SetLastWithdrawnTimeToNow();

		return totalSeconds;
	}

	public double GetTicks() {
		var timeSpan = DateTime.Now.Subtract(lastWithdrawnDateTime);
		return timeSpan.TotalSeconds;
	}

	void SetLastWithdrawnDate(DateTime dateTime) {
		// The date is written in the current culture's format and read back by TryParse using that
		// same culture.
		PlayerPrefs.SetString(prefabDataName, dateTime.ToString());
	}
}
