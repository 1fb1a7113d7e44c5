/// <summary>
/// Narrows the base watcher to collision events only, in 2D and 3D.
/// </summary>
public class OnCollision : OnPhysicsInteraction
{
    public override InteractionType interactionType => InteractionType.Collision;
}
