using UnityEngine;

public class WeaponUnlock : OnPhysicsInteraction
{
	public WeaponList weapon; // The weapon this will unlock

	public GameObject pickupEffect; // Displayed when you collect this

	public override ActionPer actionPer { get { return ActionPer.Enable; } }

	// Called when this is collected
	public override void Action()
	{
		Global.UnlockWeapon(weapon);

		if (pickupEffect != null)
			ObjectManager.CreateObject(pickupEffect, transform.position, new Quaternion());

		// Removing the pickup after unlocking means each one grants its weapon only once.
		ObjectManager.DestroyObject(gameObject); // Goodbye
	}
}
