/*
 * Drives the player character from input. UpdateVelocity reads the horizontal axis, turns the
 * sprite, damps or sets horizontal speed, and then either jumps or applies gravity. A jump is
 * allowed while grounded, within a short grace window after leaving the ground (tracked in
 * lastGroundedTime), or at any time under the infinite-jump setting. ValidateMove counts air time
 * so a landing effect can be spawned, and UpdateAnimator flips the idle sprite on music beats.
 * Spawned effects are moved to a common parent when the player is destroyed, so they outlive it.
 */
using UnityEngine;
using MovementEffects;

public class Platformer : CharacterControllerActor, PrefabCallbacks.IOnWillDestroy {

    const float terminalSpeed = -16f;
    const float airFlipThreshold = 2f;
    const float jumpGroundedAllowance = 0.03f;

    float jumpSpeed;

    public float runSpeed = 8;
    public float jumpHeight = 3;
    public float groundDamping = 20;
    public float inAirDamping = 5;

    public GameObject jumpEffect;
    GameObject heldJumpEffect;

    float airTime;
    public GameObject landEffect;
    GameObject heldLandEffect;

    float lastGroundedTime = -1;

    RaycastHit2D _lastControllerColliderHit;

    float traction;

	public float Traction {
		get { return traction; }
        set { traction = Mathf.Max(value, 0); }
	}

	bool IsAbleToJump { get
	{
		return isGrounded || Time.time < lastGroundedTime + jumpGroundedAllowance || GameSettings.IsInfiniJump;
	} }

	public override void Start() {
		base.Start();
		// Solves v² = 2gh for the launch speed that reaches jumpHeight; with jumpHeight 3 and a
		// gravity of -25 this gives sqrt(150) ≈ 12.2.
		jumpSpeed = Mathf.Sqrt(2f * jumpHeight * -gravity);
		if(Checkpoint.lastCheckpoint == null) {
			Checkpoint.respawnPosition = transform.position;
		}
	}

    public override void UpdateVelocity() {
        if(Global.gameState != GameState.Play || Time.timeScale == 0)
			return;
        
        // Traction recovers toward 1 at 10 per second, so a value of 0 set through the property is
        // fully restored within a tenth of a second.
        traction = Mathf.MoveTowards(traction, 1, deltaTime * 10);

		//get horizontal input
        var normalizedHorizontalSpeed = Input.GetAxisRaw("Horizontal");
        normalizedHorizontalSpeed = Com.Normalize(normalizedHorizontalSpeed);

        if (normalizedHorizontalSpeed != 0 && Direction != normalizedHorizontalSpeed && !Input.GetButton("Fire")) {
            // In the air the player only turns while speed along the current facing is below 2, so
            // a fast leap keeps its facing.
            if(isGrounded || velocity.x * Direction < airFlipThreshold)
			    FlipX = !FlipX;
		}

        velocity.x = Mathf.Clamp(velocity.x, -runSpeed * 1.5f, runSpeed * 1.5f);

        if (isGrounded && normalizedHorizontalSpeed != 0)
        {
            velocity = new Vector2(normalizedHorizontalSpeed * runSpeed, 0);
        }
        else
        {
            // Grounded with no input brakes at groundDamping, and grounded with input uses 15
            // scaled by traction. Airborne damping runs from 35% of inAirDamping at zero input up
            // to full strength at full input.
            var smoothedDamping = controller.isGrounded ? normalizedHorizontalSpeed == 0 ? groundDamping : 15 * traction : inAirDamping * Mathf.Lerp(.35f, 1, Mathf.Abs(normalizedHorizontalSpeed));
            // Example: with runSpeed 8, groundDamping 20 and deltaTime 0.02, speed moves 3.2
            // toward the target each frame.
            velocity.x = Mathf.MoveTowards(velocity.x, normalizedHorizontalSpeed * runSpeed, deltaTime * smoothedDamping * runSpeed);
        }


        if (isGrounded)
        {
            lastGroundedTime = Time.time;
        }

        if (IsAbleToJump && Input.GetButtonDown("Jump"))
        {
            Jump();
            controller.isJumpingThisFrame = true;
        }
        else
        {
            ApplyGravity();
        }

        // Casting to Vector2 resets the local z to 0.
        transform.localPosition = (Vector2)transform.localPosition;
    }

    public override void ApplyGravity() {
		var fall = gravity;
		if(!controller.isGrounded) {
			// Releasing Jump early or falling doubles gravity, so short presses give lower hops.
			if(!Input.GetButton("Jump") || velocity.y < 0) {
                fall *= 2;
            }
		}
		// Vertical speed stays between terminalSpeed and jumpSpeed, so nothing can launch the
		// player faster than a jump.
		velocity.y = Mathf.Clamp(velocity.y + fall * deltaTime, terminalSpeed, jumpSpeed);
	}

    void Jump()
	{
		// apply the jump speed to our velocity
		velocity.y = jumpSpeed;
        SpawnJumpEffect();

		// Prevent double jumping
		groundedBuffer = false;
        lastGroundedTime = -1;
    }

	public override void ValidateMove() {
		if(isGrounded) {
			if(airTime > 0) {
                // Only air time over 0.1 s spawns a landing effect, so tiny hops land without one.
                if(airTime > 0.1f)
				    SpawnLandEffect();
				airTime = 0;
			}
		}
		else {
			airTime += deltaTime;
		}
	}	

    int beatCounter;

	public override void UpdateAnimator () {
		if(animator.state == ActorAnimator.ActorAnimatorState.Neutral) {
			animator.t = Beat.beatLerp;
			if(Input.GetButton("Fire")) {
                beatCounter = 0;
            }
			else if(Beat.isOnBeat && Input.GetAxisRaw("Horizontal") == 0) {
                beatCounter++;
                // After more than eight idle beats, the sprite flips on every further beat until
                // firing or other animator states reset the count.
                if(beatCounter > 8)
				    FlipX = !FlipX;
			}
		}
        else {
            beatCounter = 0;
        }
		base.UpdateAnimator();
	}

    void SpawnJumpEffect() {
        heldJumpEffect = ObjectManager.CreateObject(jumpEffect, transform.position + Vector3.down * 0.5f, new Quaternion());        
        heldJumpEffect.transform.parent = transform;
        heldJumpEffect.transform.up = velocity;
    }

    void SpawnLandEffect() {
        heldLandEffect = ObjectManager.CreateObject(landEffect, transform.position + Vector3.down * 0.5f, new Quaternion());        
        heldLandEffect.transform.parent = transform;
    }

    public void OnWillDestroy() {
        if (heldJumpEffect != null && heldJumpEffect.activeSelf)
            heldJumpEffect.transform.parent = ObjectManager.CommonParent;
        if (heldLandEffect != null && heldLandEffect.activeSelf)
            heldLandEffect.transform.parent = ObjectManager.CommonParent;
    }

    public override void Hurt(float damage)
    {
        if (GameSettings.IsGodmode) return;
        base.Hurt(damage);
    }

    public override void Die()
    {
        LevelStats.isCurrentlyAcing = false;
        base.Die();
    }
}
