using UnityEngine;

/// <summary>
/// Something that moves by its own velocity: each update it updates the velocity, applies it,
/// then post-updates, on Update or FixedUpdate as updateInterval says.
/// </summary>
public class Actor : Object {
	[HideInInspector] public Vector2 velocity;
	[HideInInspector] public ActorAnimator animator;

	public virtual UpdateInterval updateInterval {
		get { return UpdateInterval.FixedUpdate; }
	}

	/// <summary>The time step of the actor's update interval.</summary>
	public float deltaTime {
		get { return updateInterval == UpdateInterval.FixedUpdate ? Time.fixedDeltaTime : Time.deltaTime; }
	}

	/// <summary>+1 facing right, -1 facing left (negative x scale).</summary>
	public int Direction {
		get { return FlipX ? -1 : 1; }
	}

	public bool FlipX {
		get { return transform.localScale.x < 0; }
		set {
			Vector3 scale = transform.localScale;
			scale.x = value ? -Mathf.Abs(scale.x) : Mathf.Abs(scale.x);
			transform.localScale = scale;
		}
	}

	public virtual void Start() {
	}

	public override void GetReferences() {
		base.GetReferences();
		animator = GetComponentInChildren<ActorAnimator>();
	}

	void Update() {
		if (updateInterval == UpdateInterval.Update) {
			ActorUpdate();
		}
	}

	void FixedUpdate() {
		if (updateInterval == UpdateInterval.FixedUpdate) {
			ActorUpdate();
		}
	}

	public virtual void ActorUpdate() {
		UpdateVelocity();
		ApplyVelocity();
		PostUpdate();
	}

	public virtual void UpdateVelocity() {
	}

	public virtual void ApplyVelocity() {
		transform.position += (Vector3)(velocity * deltaTime);
	}

	public virtual void PostUpdate() {
		if (animator != null) {
			UpdateAnimator();
		}
	}

	public virtual void UpdateAnimator() {
		animator.UpdateAnimator(deltaTime);
	}

	/// <summary>Adds push to the velocity, or replaces the velocity with it.</summary>
	public void PushVelocity(Vector2 push, bool isOverride) {
		velocity = isOverride ? push : velocity + push;
	}
}
