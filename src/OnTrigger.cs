/// <summary>
/// Narrows the base watcher to trigger events only, in 2D and 3D.
/// </summary>
public class OnTrigger : OnPhysicsInteraction
{
    public override InteractionType interactionType => InteractionType.Trigger;
}
