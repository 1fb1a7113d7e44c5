using UnityEngine;

/// <summary>
/// Leaves a body where it lies as scenery until the level's objects are cleaned up.
/// </summary>
public static class CorpseManager {
	public static void CreateCorpse(GameObject go) {
		foreach (MonoBehaviour script in go.GetComponentsInChildren<MonoBehaviour>(true))
			script.enabled = false;
		foreach (Collider2D collider in go.GetComponentsInChildren<Collider2D>(true))
			collider.enabled = false;
		foreach (Rigidbody2D body in go.GetComponentsInChildren<Rigidbody2D>(true)) {
			body.velocity = Vector2.zero;
			body.angularVelocity = 0;
			body.isKinematic = true;
		}
		// Goes with the created objects at clean-up.
		go.transform.parent = ObjectManager.CommonParent;
	}
}
