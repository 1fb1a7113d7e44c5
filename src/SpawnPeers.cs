/*
 * On enable, it places "Peer" objects along range to the right, half a unit down, spaced 0.5 to
 * 5.5 units apart and snapped to 1/16.
 */
using System;
using UnityEngine;

public class SpawnPeers : MonoBehaviour {
	public float range;
	
	void OnEnable() {
		Spawn();
	}

	void Spawn() {
		float x = RandomOffset * 0.5F;
		Vector3 location = transform.position + Vector3.down * 0.5f;
		while (x < range - 0.5f) {
			location.x = Com.Round(transform.position.x + x, 0.0625f);
			ObjectManager.CreateObject("Peer", location);
			x += RandomOffset;
		}
	}

	float RandomOffset {
		get {
			return 0.5f + (UnityEngine.Random.value * UnityEngine.Random.value * 5f);
		}
	}
}
