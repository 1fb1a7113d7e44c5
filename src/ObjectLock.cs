/*
 * Pins the object to the local position it had at Start, every frame.
 */
using UnityEngine;

public class ObjectLock : Object {
	Vector3 position;

	void Start () {
		position=transform.localPosition;
	}
	
	void Update () {
		transform.localPosition=position;
	}
}
