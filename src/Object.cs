using UnityEngine;
using System;

[RequireComponent(typeof(Rigidbody2D))]
public class Object : MonoBehaviour {

    /// <summary>How long to be invincible after being hit.</summary>
    const float iTime = 0.5f;

    /// <summary>Invincibility.</summary>
    private bool isInvincible = false;

    /// <summary>Time when invincibility ends.</summary>
    private float iEndTime = -1f;

    /// <summary>Gets a value indicating whether this <see cref="Object"/> is invincible.</summary>
    public bool Invincible { get { return isInvincible; } }

    public float health = 1f;

    public float stunFrames = 1f;

    public float screenshake = 0.5f;

    public GameObject deathObject;

    [HideInInspector]
    public Rigidbody2D rigidbody;

    /// <summary>The collider the defines what the object will collide with on its layer.</summary>
    protected Collider2D collisionBox;

    public bool countsTowardsPacifist = true; // Whether this enemy counts towards the pacifist achievement

    public void StartInvincibility(float time)
    {
        float endTime = Time.time + time;

        // Example: at time 10 with i-frames ending at 10.8, a 0.5 s request (ending at 10.5) is
        // ignored.
        if (endTime > iEndTime) // If i-frames currently last longer than the new i-frames, then nothing happens
        {
            // Drop the pending end so the earlier timer cannot cut the longer window short.
            if (isInvincible)
                CancelInvoke("EndInvincibility");

            Invoke("EndInvincibility", time);
            isInvincible = true;

            iEndTime = endTime;
        }
    }

    /// <summary>Ends invincibility.</summary>
    private void EndInvincibility()
    {
        isInvincible = false;

        // -1 lets any later request count as longer.
        iEndTime = -1f;

        if (collisionBox != null)
        {
            // Toggling the collider makes Unity report existing overlaps again, so contacts that
            // began during invincibility can hurt once it ends.
            collisionBox.enabled = false;
            collisionBox.enabled = true;
        }
    }

    public virtual void Awake()
    {
        GetReferences();
    }

    public virtual void GetReferences()
    {
        rigidbody = GetComponent<Rigidbody2D>();
        collisionBox = GetComponent<Collider2D>();
    }

    /// <summary>Performs actions when the object is hurt.</summary>
    public virtual void Hurt(float damage)
    {
        // Damage taken while invincible is discarded, not delayed.
        if (!Invincible)
        {
            health -= damage;

            // Health at exactly 0 counts as dead.
            if (health > 0)
                StartInvincibility(iTime);
            else
                Die();
        }
    }

    /// <summary>Performs actions when this object dies.</summary>
    public virtual void Die()
    {
        if (countsTowardsPacifist)
            LevelStats.isCurrentlyPacifying = false;

        FreezeFrames.Stun(stunFrames);

        Screenshake.Shake(screenshake);

        if (deathObject != null)
        {
            GameObject deathObj = ObjectManager.CreateObject(deathObject, transform.position, transform.rotation);

            // Copying scale keeps the death effect of a mirrored (negative x) object facing the
            // same way.
            deathObj.transform.localScale = transform.localScale;

            // Apply human color at spawn time
            IHumanColor myColor = GetComponent<IHumanColor>(); // Self
            IHumanColor objectColor = deathObj.GetComponent<IHumanColor>();
            if (myColor != null && objectColor != null) // Make sure we have both components
            {
                objectColor.Color = myColor.Color;
            }
        }

        ObjectManager.DestroyObject(gameObject);
    }
}
