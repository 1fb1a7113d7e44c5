/*
 * Keeps a static registry of enabled focal points and picks the one with the highest priority,
 * while Position adds an animated offset to the transform position. Enabling a component registers
 * it and disabling removes it, so only enabled components compete. ShiftOffset starts a coroutine
 * that first waits for any running shift to finish, then eases the offset to the new value over
 * one second.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class FocalPoint : MonoBehaviour
{
    private const float transitionTime = 1f;

    private bool isTransitioning = false;

    [Tooltip("Moves the focal point around with camera movement, but is still constrained by the level bounds.")]
    public float priority = 1f;

    [Tooltip("If true, moves the focal point around with camera movement, but is still constrained by the level bounds.")]
    public bool isConstrained = true;

    public Vector3 offset = Vector3.zero;

    public static List<FocalPoint> allFocalPoints = new List<FocalPoint>();

    /// <summary>
    /// Ties keep the earlier entry, because only a strictly higher priority replaces the current
    /// pick; returns null when no focal point is enabled.
    /// </summary>
    public static FocalPoint GetCurrentFocalPoint()
    {
        if (allFocalPoints == null || allFocalPoints.Count == 0)
            return null;

        var current = allFocalPoints[0];

        for (int i = 1; i < allFocalPoints.Count; i++)
        {
            if (current.priority < allFocalPoints[i].priority)
                current = allFocalPoints[i];
        }

        return current;
    }

    public Vector3 Position
    {
        get { return transform.position + offset; }
    }

    public virtual void OnEnable()
    {
        allFocalPoints.Add(this);
    }

    void OnDisable()
    {   
        allFocalPoints.Remove(this);
    }

    public void ShiftOffset(Vector3 newOffset)
    {
        StartCoroutine(ShiftOffsetLoop(newOffset));
    }

    IEnumerator ShiftOffsetLoop(Vector3 newOffset, float time = transitionTime)
    {
        if (isTransitioning)
        {
            yield return new WaitUntil(() => !isTransitioning);
        }

        isTransitioning = true;

        // Starting at one frame's delta skips a first step at t equal to zero, and after the loop
        // the offset is set exactly to newOffset.
        float t = Time.deltaTime;
        var oldOffset = offset;

        while (t < time)
        {
            offset = Vector3.Lerp(oldOffset, newOffset, Com.SmoothStep(t / time));

            yield return null;

            t += Time.deltaTime;
        }

        offset = newOffset;
        isTransitioning = false;
    }
}
