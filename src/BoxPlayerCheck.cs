/*
 * Any 2D trigger entry makes the parent's DestructibleBlock die.
 */
using UnityEngine;

public class BoxPlayerCheck : MonoBehaviour {

	void OnTriggerEnter2D (Collider2D hit) {
		transform.parent.GetComponent<DestructibleBlock>().Die();
	}
}
