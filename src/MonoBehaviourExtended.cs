using UnityEngine;

public class MonoBehaviourExtended : MonoBehaviour {
	/// <summary>One element of array at random.</summary>
	public static T RandomValue<T>(T[] array) {
		return array[Random.Range(0, array.Length)];
	}
}
