/*
 * A component with empty Start and Update methods, so it adds no behavior.
 */
using UnityEngine;

public class CamGrid : MonoBehaviour {

    void Start() {}
	void Update() {}
}
