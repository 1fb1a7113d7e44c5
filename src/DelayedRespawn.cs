/*
 * Half a second after it starts, or after it is taken from the object pool, it creates a "Player
 * Respawn" object at Checkpoint.respawnPosition.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DelayedRespawn : MonoBehaviour, ObjectPoolCallbacks.IOnRemovedFromPool {
	public void OnRemovedFromPool() {
		Start ();
	}

	void Start() {
		StartCoroutine(Respawn());
	}

	public IEnumerator Respawn() {
		yield return new WaitForSeconds(0.5f);
		ObjectManager.CreateObject("Player Respawn", Checkpoint.respawnPosition);
	}
}
