/*
 * Tags this respawn object as Player while it is enabled. Respawn creates a Player at its position
 * and removes the tag.
 */
using UnityEngine;

public class PlayerRespawn : MonoBehaviour {
	
	public void OnEnable() {
		this.gameObject.tag = "Player";
	}
	
	public void OnDisable() {
		this.gameObject.tag = "Untagged";
	}
	
	public void Respawn() {
		ObjectManager.CreateObject("Player", transform.position);
		this.gameObject.tag = "Untagged";
	}
	
	public void SelfDestruct() {
		ObjectManager.DestroyObject(this.gameObject);
	}
}
