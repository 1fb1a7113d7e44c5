/*
 * Destroys, via ObjectManager, any object whose collider enters this trigger.
 */
using UnityEngine;

public class DestroyTrigger : MonoBehaviour {
	void OnTriggerEnter2D (Collider2D collider) {
		ObjectManager.DestroyObject(collider.gameObject);
	}
}
