/*
 * An Actor moved by a Prime31 CharacterController2D. Each Update during Play, it adds gravity to
 * velocity, moves the controller by velocity times deltaTime and reads back the controller's
 * resulting velocity. It then runs ValidateMove, updates the animator if there is one, and records
 * grounding. Subclasses override UpdateVelocity, ApplyGravity and ValidateMove to add behaviour.
 */
using UnityEngine;
using Prime31;

[RequireComponent(typeof(CharacterController2D))]
public class CharacterControllerActor : Actor {
	//Required References
    [HideInInspector] public CharacterController2D controller;
    
    //Physics / Movement parameters
    [Space]
    public float gravity = -25f;
    /// <summary>
    /// Refreshed at the end of PostUpdate, after UpdateAnimator. As a result, isGrounded during the
    /// next update, and in this frame's animator call, also counts the previous frame's grounding.
    /// </summary>
    [HideInInspector] public bool groundedBuffer;

    //Update Parameters
    public override UpdateInterval updateInterval {
        get {
            return UpdateInterval.Update;
        }
    }
    public bool isGrounded {
        get {
            return groundedBuffer || controller.isGrounded;
        }
    }
    
    //Methods
    public override void GetReferences () {
        base.GetReferences ();
        controller = GetComponent<CharacterController2D> ();
    }
    public override void ActorUpdate () {
        if (Global.gameState == GameState.Play) {
            UpdateVelocity ();
            ApplyVelocity ();
            PostUpdate ();
        }
    }
    //Update velocity before Moving
    public override void UpdateVelocity () {
        ApplyGravity ();
    }
    public virtual void ApplyGravity () {
        velocity.y += gravity * deltaTime;
    }
    public override void ApplyVelocity () {
        controller.move (velocity * deltaTime);
        // Taking the controller's velocity means movement blocked by collisions is reflected in
        // the next frame's velocity.
        velocity = controller.velocity;
    }
    //Things to do after moving
    public override void PostUpdate () {
        ValidateMove ();
        if (animator != null) {
            UpdateAnimator ();
        }
        groundedBuffer = controller.isGrounded;
    }

    public virtual void ValidateMove () {
    }
    public override void UpdateAnimator () {
        if (!isGrounded) {
            animator.SetState (ActorAnimator.ActorAnimatorState.Air);
            // t runs from 0 at an upward speed of 10 to 1 at a falling speed of 10, clamped; for
            // example, velocity.y of 0 gives 0.5.
            animator.t = Mathf.InverseLerp (+10f, -10f, velocity.y);
        } else if (velocity.magnitude < 0.5f) {
            animator.SetState (ActorAnimator.ActorAnimatorState.Neutral);
        } else {
            animator.SetState (ActorAnimator.ActorAnimatorState.Moving);
        }
        animator.UpdateAnimator (deltaTime);
    }
}
