using System;
using UnityEngine;

/// <summary>
/// Flag that when called remains true for a set duration of time.
/// </summary>
[Serializable]
public class TimedFlag
{
    /// <summary>
    /// This defaults to 0, so the flag reads false until Flag() is first called.
    /// </summary>
    private float endTime;

    public float duration;

    /// <summary>
    /// Returns true if the flag has been triggered and the duration time has no elapsed.
    /// </summary>
    /// <returns></returns>
    public bool Evaluate()
    {
        return Time.time < endTime;
    }

    /// <summary>
    /// Triggers the flag to remain true for the duration.
    /// </summary>
    public void Flag()
    {
        // Retriggering restarts the window from now rather than extending it. A duration of 0
        // never reads true.
        endTime = Time.time + duration;
    }

    public static implicit operator bool(TimedFlag flag)
    {
        return flag.Evaluate();
    }
}
