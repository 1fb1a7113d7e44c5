/*
 * On every enable spawns the named prefab at the stored position, flipped as set; with
 * ignorePacifist the spawn stops counting towards pacifist and, when level stats show, gets a
 * NoHeart child.
 */
using UnityEngine;

public class ObjectPlaceholder : MonoBehaviour {
	public bool flipX;
	public bool flipY;
	Vector3 position;
	public string objectName;
	public Vector3 offset;
	GameObject prefab;
	public bool ignorePacifist;
	
	void Awake () {
		transform.GetChild(0).gameObject.SetActive(false);
		prefab=ObjectManager.GetNamedObject(objectName);
		// Captured once in Awake, so moving the placeholder later does not move spawns.
		position=transform.position+offset;
	}
	
	void OnEnable () {
		InstantiateObject();
	}
	
	void InstantiateObject () {
		GameObject objectInstance=ObjectManager.CreateObject(prefab,position,default(Quaternion),true);
		objectInstance.transform.localScale=new Vector3(flipX?-1:1,flipY?-1:1,1);
		if (ignorePacifist) {
			objectInstance.GetComponent<Object>().countsTowardsPacifist=false;
			if (LevelStats.showLevelStats) {
				GameObject noHeart = ObjectManager.CreateObject("NoHeart",Vector3.zero,default(Quaternion),true);
				noHeart.transform.parent=objectInstance.transform;
				noHeart.transform.ZeroLocal();
			}
		}
	}
}
