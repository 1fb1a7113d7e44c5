/*
 * On Awake, moves the object tagged tag to this position, offset in z by that object's own z.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour {
	public string tag;
	
	void Awake() {
		GameObject player = GameObject.FindWithTag(tag);
		player.transform.position = transform.position + Vector3.forward * player.transform.position.z;
	}
}
