/*
 * On each trigger interaction, asks MusicManager to change to the named module with the chosen
 * exit behaviour. An unknown name falls back to index 0.
 */
using UnityEngine;

public class MusicTrigger : OnPhysicsInteraction {
	public string moduleName;
	public MusicManager.MusicModuleExitBehavior behavior;

	public override ActionPer actionPer {
		get {
			return ActionPer.Interaction;
		}
	}

	public override InteractionType interactionType {
		get{
			return InteractionType.Trigger;
		}
	}
	public override void Action () {
		MusicManager.Instance.ScheduleModuleChange(this.moduleName, this.behavior);
	}
}
