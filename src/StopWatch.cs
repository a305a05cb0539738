/*
 * Measures a fixed number of seconds from construction using the wall clock (DateTime.Now), so the
 * count is independent of Unity's time scale.
 */
using System;

public class StopWatch {
	DateTime startTime;
	double seconds;

	bool onlyOnce = true;

	public StopWatch(double seconds) {
		this.seconds = seconds;
		startTime = DateTime.Now;
	}

	public bool IsJustFinished() {
		// The onlyOnce flag makes IsJustFinished report completion on a single call only.
		if(onlyOnce && IsFinished()) {
			onlyOnce = false;
			return true;
		}

		return false;
	}

	public bool IsFinished() {
		return (startTime.AddSeconds(seconds) <= DateTime.Now);
	}

	public float Progress() {
		var timeSpan = DateTime.Now.Subtract(startTime);
		return (float) Math.Min(timeSpan.TotalSeconds / seconds, 1);
	}
}
