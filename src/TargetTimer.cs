/*
 * A serializable per-target countdown. The caller adds Time.deltaTime each frame, IsCompleted
 * reports whether the elapsed time has passed duration, and Reset starts it over.
 */
using System;
using UnityEngine;

[Serializable]
public class TargetTimer
{
    public TargetName targetName;
    [SerializeField, Range(0f, 100f)]
    private float duration;
    [SerializeField]
    private float durationPassed;

    public bool IsCompleted()
    {
        // Strict comparison: with duration 5, exactly 5 s elapsed is not yet complete.
        return durationPassed > duration;
    }

    public void AddFrameTime()
    {
        durationPassed += Time.deltaTime;
    }

    public void Reset()
    {
        durationPassed = 0;
    }
}
