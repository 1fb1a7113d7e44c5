using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pool of one prefab: hands its returned objects out again before it makes new ones.
/// </summary>
public class ObjectPool {
	public string name;
	GameObject prefab;
	Stack<PooledObject> objects = new Stack<PooledObject>();

	public ObjectPool(GameObject prefab) {
		this.prefab = prefab;
		name = prefab.name;
	}

	/// <summary>
	/// An active object at that pose under the common parent; a new one when the pool is empty.
	/// </summary>
	public GameObject TryGetNextObject(Vector3 position, Quaternion rotation) {
		PooledObject pooled = null;
		// Objects destroyed while in the pool (with a former parent) read as null and are dropped.
		while (pooled == null && objects.Count > 0)
			pooled = objects.Pop();

		if (pooled == null) {
			pooled = ObjectManager.NewInstance(prefab, position, rotation).GetComponent<PooledObject>();
			pooled.Initialize(this);
		} else {
			Transform t = pooled.transform;
			t.parent = ObjectManager.CommonParent;
			t.position = position;
			t.rotation = rotation;
			t.localScale = prefab.transform.localScale;
			pooled.gameObject.SetActive(true);
		}
		pooled.OnRemovedFromPool();
		return pooled.gameObject;
	}

	public void ReturnObject(PooledObject pooled) {
		pooled.gameObject.SetActive(false);
		objects.Push(pooled);
	}
}
