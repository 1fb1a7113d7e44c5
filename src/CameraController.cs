/*
 * Moves the camera each frame to a focal point's position, optionally clamped by a list of
 * one-axis constraints. CameraConstraint stores a lock value and a sign, so GetRelativeValue
 * measures how far a coordinate sits on the allowed side. ConstrainPosition then clamps that
 * coordinate hard or eases it in over a smoothing buffer. LateUpdate polls
 * FocalPoint.GetCurrentFocalPoint and starts the TransitionTo coroutine when the focal point
 * changes; otherwise it copies GetPosition of the current focal point, which runs the constraints
 * when that point is constrained. The shared transitioning flag stops a new transition from
 * starting until the running one ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//Constraint Class
[Serializable] public class CameraConstraint {
    /// <summary>
    /// When fromCameraBorder is set, half of this 16 by 9 view size along the axis is added to
    /// lockValue.
    /// </summary>
    private const float cameraWidth = 16f;
    private const float cameraHeight = 9f;

    /// <summary>
    /// +1 for Min and -1 for Max. Multiplying by it turns both modes into the same rule: the
    /// relative value must not go below zero. For Min, that keeps the coordinate at or above
    /// lockValue; for Max, at or below it.
    /// </summary>
    public float direction;
    /// <summary>
    /// Com.Axis cast to int and used directly as the Vector3 component index.
    /// </summary>
    public int axis;
    public float lockValue;
    public float smoothingBuffer;

    public CameraConstraint (float lockValue, Com.Axis axis, ConstraintBlendMode blendMode, float smoothingBuffer = 2f, bool fromCameraBorder = false) {
        this.axis = (int)axis;
        this.smoothingBuffer = smoothingBuffer;
        this.lockValue = lockValue;
        if (blendMode == ConstraintBlendMode.Max) {
            direction = -1f;
        } else {
            direction = 1f;
        }

        if (fromCameraBorder) {
            switch (axis) {
                case Com.Axis.XAxis:
                    // Example: a Max constraint on X at 10 has direction -1, so the lock becomes
                    // 10 - 8 = 2.
                    this.lockValue += direction * 0.5f * cameraWidth;
                    break;
                case Com.Axis.YAxis:
                    this.lockValue += direction * 0.5f * cameraHeight;
                    break;
            }
        }
    }
    
    /// <summary>
    /// Works in relative space: positive values are on the allowed side. The result is written back
    /// through GetAbsoluteValue.
    /// </summary>
    public Vector3 ConstrainPosition (Vector3 position) {
        float relativeVal = GetRelativeValue (position [axis]);
        // With no buffer, any coordinate past the lock is snapped exactly onto it.
        if (smoothingBuffer <= 0f) {
            if (relativeVal < 0) {
                position [axis] = lockValue;
            }
        } else {
            // More than half a buffer inside the allowed side, the position is left untouched.
            if (relativeVal > 0.5f * smoothingBuffer) {
                return position;
            }
            // More than half a buffer past the lock, the coordinate is pinned at lockValue.
            if (relativeVal < -0.5f * smoothingBuffer) {
                relativeVal = 0f;
            } else {
                // Maps the band from +b/2 down to -b/2 onto 0 to 1. For example, a buffer of 2 and
                // a relative value of 0.5 give InverseLerp(1, -1, 0.5) = 0.25, which is then fed
                // to Com.SmoothLerpOut between b/2 and 0.
                relativeVal = Mathf.InverseLerp (smoothingBuffer * 0.5f, -smoothingBuffer * 0.5f, relativeVal);
                relativeVal = Com.SmoothLerpOut (smoothingBuffer * 0.5f, 0f, relativeVal);
            }
            position [axis] = GetAbsoluteValue (relativeVal);
        }
        return position;
    }

    /// <summary>
    /// GetAbsoluteValue undoes this. Example: with lock 10 and direction -1, value 12 becomes (12 -
    /// 10) * -1 = -2, and -2 maps back to -2 * -1 + 10 = 12.
    /// </summary>
    public float GetRelativeValue (float value) {
        value -= lockValue;
        value *= direction;
        return value;
    }
    public float GetAbsoluteValue (float value) {
        value *= direction;
        value += lockValue;
        return value;
    }

    public enum ConstraintBlendMode {
        Min, Max
    }
}
public class CameraController : MonoBehaviour {
    private const float transitionTime = 0.4F;
    /// <summary>
    /// Cached on first successful lookup of the "Player Camera" tag. While no such object exists,
    /// the property returns null and searches again on the next access.
    /// </summary>
    private static CameraController instance;
    public static CameraController Instance {
        get {
            if (instance == null) {
                GameObject camera = GameObject.FindWithTag("Player Camera");
                if (camera != null) {
                    instance = camera.GetComponent<CameraController>();
                }
            }
            return instance;
        }
    }

    //Things needing referencing
    public List<CameraConstraint> constraints;
    private FocalPoint currentFocalPoint;

    //Bookkeeping during active runtime
    private Vector2 focalPosition;
    private bool transitioning = false;

    //Execute functions
    void Awake() {
        // Starts with an empty list each time the component awakes, replacing any list set in the
        // inspector.
        constraints = new List<CameraConstraint>();
    }
    void Start() {
        currentFocalPoint = FocalPoint.GetCurrentFocalPoint();
        if (currentFocalPoint == null) {
            // Without a focal point, the camera stays where it was placed.
            focalPosition = transform.position;
        } else {
            focalPosition = GetPosition(currentFocalPoint);
        }
    }

    void LateUpdate() {
        if (!transitioning) {
            FocalPoint newFocalPoint = FocalPoint.GetCurrentFocalPoint();
            // A null focal point never starts a transition, so the camera holds its last position.
            if (newFocalPoint != currentFocalPoint && newFocalPoint != null) {
                StartCoroutine(TransitionTo(newFocalPoint, transitionTime));
            }
        }
        // During a transition the coroutine writes focalPosition, so it is only recomputed here
        // when no transition is running.
        if (!transitioning && currentFocalPoint != null) {
            focalPosition = GetPosition(currentFocalPoint);
        }
        // focalPosition is a Vector2, so this assignment also sets the camera's z to 0.
        this.transform.position = focalPosition;
    }

    //Transition
    IEnumerator TransitionTo (FocalPoint to, float time = transitionTime) { // For level change
        // Set first so that LateUpdate stops polling for new focal points during the blend.
        transitioning = true;
        Vector3 fromPosition = focalPosition;
        // The source position is re-read from the old focal point each frame, so a moving source
        // is tracked. The factor SmoothStep(t/time) stays below 1; the final position is reached
        // once currentFocalPoint becomes `to` and LateUpdate reads it directly.
        for (float t = Time.deltaTime; t < time; t += Time.deltaTime) { //For Current time
            if (currentFocalPoint != null) {
                fromPosition = GetPosition(currentFocalPoint);
            }
            focalPosition = Vector3.Lerp(fromPosition, GetPosition(to), Com.SmoothStep(t / time));
            yield return null;
        }
        currentFocalPoint = to;
        transitioning = false;
    }

    Vector3 GetPosition(FocalPoint focalPoint) {
        Vector3 position = focalPoint.Position;
        if (focalPoint.isConstrained) {
            position = Constrain (focalPoint.Position);
        }
        return position;
    }


    //Constraints
    public void AddConstraint (CameraConstraint newConstraint) {
        // If a constraint with the same lock value and axis but the same direction already exists,
        // the new one is dropped. If the direction is opposite, both buffers are zeroed so both
        // clamp hard at the shared value, and the new one is still added.
        for (int i = 0; i < constraints.Count; i++) { //If you get a collision with positive and negative constraints, blend them.
            if (constraints [i].lockValue == newConstraint.lockValue && constraints [i].axis == newConstraint.axis) {
                if (constraints [i].direction == newConstraint.direction) {
                    //If they're both in the same direction, don't even bother adding the constraint.
                    return;
                } else {
                    constraints [i].smoothingBuffer = 0f;
                    newConstraint.smoothingBuffer = 0f;
                }
            }
        }
        constraints.Add (newConstraint);
    }

    Vector3 Constrain (Vector3 position) {
        // Constraints apply in list order, each on the previous result, so on conflicting limits
        // the later one wins.
        for (int i = 0; i < constraints.Count; i++) {
            position = constraints [i].ConstrainPosition (position);
        }
        return position;
    }
}
