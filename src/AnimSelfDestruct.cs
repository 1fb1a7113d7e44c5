/*
 * Removes the owning GameObject through ObjectManager whenever SelfDestruct is called.
 */
using UnityEngine;

public class AnimSelfDestruct : MonoBehaviour {
	public void SelfDestruct(){
		ObjectManager.DestroyObject(gameObject);
	}
}
