/*
 * Moves a value over time. Schedule records start and end values, a start time and optionally a
 * duration. Evaluate, also reached through the implicit conversion to T, returns the start value
 * before the start time, Lerp of the elapsed fraction during the transition, and the end value
 * afterwards. Subclasses supply Lerp for bool, float, Vector2 and Vector3.
 */
using System;
using UnityEngine;

/// <summary>
/// Variable that transitions between two values over a provided
/// duration of time.
/// </summary>
public abstract class TimedVariable<T>
{
    private bool isTransitioning;
    private float startTime;

    public float duration;
    protected T startValue;
    protected T endValue;

    /// <summary>
    /// Get the current value based on progress.
    /// </summary>
    /// <returns></returns>
    public T Evaluate()
    {
        // Before any Schedule, or once a transition ends, the end value comes back directly.
        if(isTransitioning)
        { 
            float progress = Time.time - startTime;
            if(progress >= 0f)
            {
                if(progress < duration)
                {
                    // E.g. duration 2 evaluated 0.5 s after the start gives Lerp(0.25); a duration
                    // of 0 or less goes straight to the end value.
                    return Lerp(progress / duration);
                }
                else
                {
                    isTransitioning = false;
                }
            }
            else
            {
                // A future start time holds the start value until it arrives.
                return startValue;
            }
        }

        return endValue;
    }

    protected abstract T Lerp(float t);

    public void Schedule(T startValue, T endValue, float duration = -1f, float startTime = -1f)
    {
        // -1 is a sentinel: for startTime it means now, for duration it keeps the current
        // duration.
        if(startTime == -1f)
        {
            this.startTime = Time.time;
        }
        else
        {
            this.startTime = startTime;
        }

        if(duration != -1f)
        {
            this.duration = duration;
        }

        this.startValue = startValue;
        this.endValue = endValue;
        this.isTransitioning = true;
    }

    public static implicit operator T(TimedVariable<T> variable)
    {
        return variable.Evaluate();
    }
}



[Serializable()]
public class TimedBool: TimedVariable<bool>
{

    protected override bool Lerp(float t)
    {
        // Holds the start value for the whole transition, so the bool flips to the end value only
        // once the duration has passed.
        return startValue ;
    }
}

[Serializable()]
public class TimedFloat: TimedVariable<float>
{

    protected override float Lerp(float t)
    {
        return Mathf.Lerp(startValue, endValue, t);
    }
}

[Serializable()]
public class TimedVector2: TimedVariable<Vector2>
{
    protected override Vector2 Lerp(float t)
    {
        return Vector2.Lerp(startValue, endValue, t);
    }
}

[Serializable()]
public class TimedVector3: TimedVariable<Vector3>
{
    protected override Vector3 Lerp(float t)
    {
        return Vector3.Lerp(startValue, endValue, t);
    }
}
