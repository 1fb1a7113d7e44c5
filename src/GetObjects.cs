/*
 * Stores serializable string-GameObject pairs in an array; Start and Update are empty.
 */
using UnityEngine;

[System.Serializable]
public class ImportObject {
	public string _string;
	public GameObject _object;
}

public class GetObject : MonoBehaviour {
	public ImportObject[] importObjects;

	void Start () {
	
	}
	
	void Update () {
	
	}
}
