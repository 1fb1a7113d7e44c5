/*
 * Turns Unity physics messages into a single Action callback that is gated by a one-shot latch,
 * isActive. Lifecycle methods re-arm the latch at the point chosen by actionPer. Each of the
 * twelve 2D/3D collision and trigger handlers checks the latch and three flag properties (type,
 * dimension, timing) before dispatching. Unless actionPer is Interaction, a match clears the latch
 * so later events are ignored until the next re-arm. Subclasses configure behaviour by overriding
 * the virtual properties and respond by overriding an Action overload.
 */
using System;
using UnityEngine;

// Key component: This class watches for collision events, then performs a function

public class OnPhysicsInteraction : MonoBehaviour
{
    /// <summary>
    /// Selects which lifecycle method calls ResetActive; the latch is shared by all handlers, so
    /// one reaction of any kind consumes it until that point comes again.
    /// </summary>
    public enum ActionPer
    {
        /// <summary>
        /// Can react only once - after Awake - regardless of reactivation
        /// </summary>
        Awake,
        /// <summary>
        /// Can react only once - after Start - regardless of reactivation
        /// </summary>
        Start,
        /// <summary>
        /// Can react once per OnEnable
        /// </summary>
        Enable,
        /// <summary>
        /// Can react once per FixedUpdate
        /// </summary>
        FixedTimestep,
        /// <summary>
        /// Can react once per Update
        /// </summary>
        Frame,
        /// <summary>
        /// Can react on every interaction, never disabled by reacting
        /// </summary>
        Interaction
    }

    /// <summary>
    /// Each value is a distinct bit, so combinations built with | are tested by HasFlag in the
    /// handlers; Trigger | Collision (value 3) accepts both.
    /// </summary>
    [Flags]
    public enum InteractionType
    {
        Trigger = 1 << 0,
        Collision = 1 << 1
    }

    /// <summary>
    /// Bits select whether 3D handlers, 2D handlers, or both may react.
    /// </summary>
    [Flags]
    public enum InteractionDimensions
    {
        Physics3D = 1 << 0,
        Physics2D = 1 << 1
    }

    /// <summary>
    /// Example: Enter | Exit with ActionPer.Enable reacts on enter, then the exit is ignored
    /// because the latch is already cleared.
    /// </summary>
    [Flags]
    public enum InteractionTiming
    {
        Enter = 1 << 0,
        Stay = 1 << 1,
        Exit = 1 << 2
    }

    /// <summary>
    /// Starts false, so nothing reacts until a lifecycle method or an external ResetActive call
    /// arms it; with FixedTimestep or Frame, events before the first FixedUpdate or Update are
    /// ignored.
    /// </summary>
    [HideInInspector] public bool isActive;

    /// <summary>
    /// Defaults react to Enter of either type in both dimensions, once per OnEnable; subclasses
    /// change behaviour by overriding these getters.
    /// </summary>
    public virtual ActionPer actionPer => ActionPer.Enable;
    public virtual InteractionType interactionType => InteractionType.Trigger | InteractionType.Collision;
    public virtual InteractionDimensions interactionDimensions => InteractionDimensions.Physics3D | InteractionDimensions.Physics2D;
    public virtual InteractionTiming interactionTiming => InteractionTiming.Enter;



    void Awake()
    {
        // Interaction arms the latch here once and the handlers never clear it in that mode, so it
        // stays true unless changed externally.
        if (actionPer == ActionPer.Awake || actionPer == ActionPer.Interaction)
        {
            ResetActive();
        }
    }

    void Start()
    {
        // Armed only once, since Start runs a single time per component.
        if (actionPer == ActionPer.Start)
        {
            ResetActive();
        }
    }

    void OnEnable()
    {
        // Re-armed on each enable, allowing one more reaction per activation.
        if (actionPer == ActionPer.Enable)
        {
            ResetActive();
        }
    }

    void FixedUpdate()
    {
        // Unity runs FixedUpdate before that step's physics messages, so each physics step can
        // produce at most one reaction.
        if (actionPer == ActionPer.FixedTimestep)
        {
            ResetActive();
        }
    }

    void Update()
    {
        // Several physics steps may run between frames, so this allows at most one reaction across
        // all of them per rendered frame.
        if (actionPer == ActionPer.Frame)
        {
            ResetActive();
        }
    }

    #region Physics 3D ▼▼▼

    /// <summary>
    /// All four conditions must hold; for example, OnTrigger's interactionType lacks the Collision
    /// bit, so this handler never dispatches there.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (isActive &&
            interactionType.HasFlag(InteractionType.Collision) &&
            interactionDimensions.HasFlag(InteractionDimensions.Physics3D) &&
            interactionTiming.HasFlag(InteractionTiming.Enter))
        {
            // The latch is cleared before Action runs, so an Action override that calls
            // ResetActive re-arms it for the next event.
            if (actionPer != ActionPer.Interaction)
            {
                isActive = false;
            }
            Action(collision);
        }
    }

    /// <summary>
    /// Stay is sent every physics step while contact lasts, so with Interaction this calls Action
    /// repeatedly.
    /// </summary>
    void OnCollisionStay(Collision collision)
    {
        if (isActive &&
            interactionType.HasFlag(InteractionType.Collision) &&
            interactionDimensions.HasFlag(InteractionDimensions.Physics3D) &&
            interactionTiming.HasFlag(InteractionTiming.Stay))
        {
            if (actionPer != ActionPer.Interaction)
            {
                isActive = false;
            }
            Action(collision);
        }
    }

    /// <summary>
    /// Same gating as enter, keyed on the Exit timing bit.
    /// </summary>
    void OnCollisionExit(Collision collision)
    {
        if (isActive &&
            interactionType.HasFlag(InteractionType.Collision) &&
            interactionDimensions.HasFlag(InteractionDimensions.Physics3D) &&
            interactionTiming.HasFlag(InteractionTiming.Exit))
        {
            if (actionPer != ActionPer.Interaction)
            {
                isActive = false;
            }
            Action(collision);
        }
    }

    /// <summary>
    /// Trigger messages pass a Collider rather than a Collision, so a different Action overload
    /// receives them.
    /// </summary>
    void OnTriggerEnter(Collider collider)
    {
        if (isActive &&
            interactionType.HasFlag(InteractionType.Trigger) &&
            interactionDimensions.HasFlag(InteractionDimensions.Physics3D) &&
            interactionTiming.HasFlag(InteractionTiming.Enter))
        {
            if (actionPer != ActionPer.Interaction)
            {
                isActive = false;
            }
            Action(collider);
        }
    }

    /// <summary>
    /// Requires the Stay bit.
    /// </summary>
    void OnTriggerStay(Collider collider)
    {
        if (isActive &&
            interactionType.HasFlag(InteractionType.Trigger) &&
            interactionDimensions.HasFlag(InteractionDimensions.Physics3D) &&
            interactionTiming.HasFlag(InteractionTiming.Stay))
        {
            if (actionPer != ActionPer.Interaction)
            {
                isActive = false;
            }
            Action(collider);
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (isActive &&
            interactionType.HasFlag(InteractionType.Trigger) &&
            interactionDimensions.HasFlag(InteractionDimensions.Physics3D) &&
            interactionTiming.HasFlag(InteractionTiming.Exit))
        {
            if (actionPer != ActionPer.Interaction)
            {
                isActive = false;
            }
            Action(collider);
        }
    }

    #endregion

    #region Physics 2D ▼▼▼

    /// <summary>
    /// 2D handlers mirror the 3D ones but require the Physics2D bit and pass 2D types.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (isActive &&
            interactionType.HasFlag(InteractionType.Collision) &&
            interactionDimensions.HasFlag(InteractionDimensions.Physics2D) &&
            interactionTiming.HasFlag(InteractionTiming.Enter))
        {
            if (actionPer != ActionPer.Interaction)
            {
                isActive = false;
            }
            Action(collision);
        }
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        if (isActive &&
            interactionType.HasFlag(InteractionType.Collision) &&
            interactionDimensions.HasFlag(InteractionDimensions.Physics2D) &&
            interactionTiming.HasFlag(InteractionTiming.Stay))
        {
            if (actionPer != ActionPer.Interaction)
            {
                isActive = false;
            }
            Action(collision);
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if (isActive &&
            interactionType.HasFlag(InteractionType.Collision) &&
            interactionDimensions.HasFlag(InteractionDimensions.Physics2D) &&
            interactionTiming.HasFlag(InteractionTiming.Exit))
        {
            if (actionPer != ActionPer.Interaction)
            {
                isActive = false;
            }
            Action(collision);
        }
    }

    /// <summary>
    /// 2D trigger handlers pass a Collider2D.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (isActive &&
           interactionType.HasFlag(InteractionType.Trigger) &&
           interactionDimensions.HasFlag(InteractionDimensions.Physics2D) &&
           interactionTiming.HasFlag(InteractionTiming.Enter))
        {
            if (actionPer != ActionPer.Interaction)
            {
                isActive = false;
            }
            Action(collider);
        }
    }

    void OnTriggerStay2D(Collider2D collider)
    {
        if (isActive &&
            interactionType.HasFlag(InteractionType.Trigger) &&
            interactionDimensions.HasFlag(InteractionDimensions.Physics2D) &&
            interactionTiming.HasFlag(InteractionTiming.Stay))
        {
            if (actionPer != ActionPer.Interaction)
            {
                isActive = false;
            }
            Action(collider);
        }
    }

    /// <summary>
    /// Last of the twelve handlers; like the others, it consumes the shared latch.
    /// </summary>
    void OnTriggerExit2D(Collider2D collider)
    {
        if (isActive &&
            interactionType.HasFlag(InteractionType.Trigger) &&
            interactionDimensions.HasFlag(InteractionDimensions.Physics2D) &&
            interactionTiming.HasFlag(InteractionTiming.Exit))
        {
            if (actionPer != ActionPer.Interaction)
            {
                isActive = false;
            }
            Action(collider);
        }
    }

    #endregion

    // Can be used to externally reset the action state
    public virtual void ResetActive()
    {
        // An override that skips this assignment leaves every handler gated off.
        isActive = true;
    }

    // Override to respond
    public virtual void Action(Collider collider)
    {
        // Each typed overload forwards to the parameterless Action, so a subclass can override
        // either the specific overload or the general one.
        Action();
    }
    public virtual void Action(Collision collision)
    {
        Action();
    }
    public virtual void Action(Collider2D collider)
    {
        Action();
    }
    public virtual void Action(Collision2D collision)
    {
        Action();
    }
    /// <summary>
    /// Empty by default, so a matching event only clears the latch.
    /// </summary>
    public virtual void Action()
    { }
}
