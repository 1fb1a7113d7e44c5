using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates and removes the objects made while playing. They all sit under one common parent, so a
/// level unload can clear them at once.
/// </summary>
public class ObjectManager : Manager<ObjectManager> {
	/// <summary>
	/// The prefabs that scripts create by name.
	/// </summary>
	public ImportObject[] importObjects;

	static Transform commonParent;
	static Dictionary<GameObject, ObjectPool> pools = new Dictionary<GameObject, ObjectPool>();
	static HashSet<GameObject> checkedPrefabs = new HashSet<GameObject>();

	public static Transform CommonParent {
		get {
			if (commonParent == null)
				commonParent = new GameObject("Objects").transform;
			return commonParent;
		}
	}

	/// <summary>
	/// Null when no prefab has that name.
	/// </summary>
	public static GameObject GetNamedObject(string name) {
		foreach (ImportObject named in Instance.importObjects) {
			if (named._string == name)
				return named._object;
		}
		return null;
	}

	public static GameObject CreateObject(string name, Vector3 position, Quaternion rotation = default(Quaternion), bool pooled = false) {
		return CreateObject(GetNamedObject(name), position, rotation, pooled);
	}

	/// <summary>
	/// A zero rotation (the default) counts as no rotation.
	/// </summary>
	public static GameObject CreateObject(GameObject prefab, Vector3 position, Quaternion rotation = default(Quaternion), bool pooled = false) {
		// Copies carry the PrefabRoot, so the prefab is checked before its first copy.
		if (checkedPrefabs.Add(prefab))
			PrefabRoot.CheckIfNeeded(prefab);
		// Only prefabs made for pooling (with a PooledObject) go through a pool.
		if (!pooled || prefab.GetComponent<PooledObject>() == null)
			return NewInstance(prefab, position, rotation);

		ObjectPool pool;
		if (!pools.TryGetValue(prefab, out pool)) {
			pool = new ObjectPool(prefab);
			pools.Add(prefab, pool);
		}
		return pool.TryGetNextObject(position, rotation);
	}

	/// <summary>
	/// A new active copy of the prefab under the common parent.
	/// </summary>
	public static GameObject NewInstance(GameObject prefab, Vector3 position, Quaternion rotation) {
		GameObject instance = Instantiate(prefab, position, rotation);
		instance.transform.parent = CommonParent;
		instance.SetActive(true);
		return instance;
	}

	/// <summary>
	/// Pooled objects go back to their pool; others are told and destroyed.
	/// </summary>
	public static void DestroyObject(GameObject go) {
		PooledObject pooled = go.GetComponent<PooledObject>();
		if (pooled != null && pooled.isPooled) {
			pooled.ReturnToPool();
			return;
		}
		PrefabRoot root = go.GetComponent<PrefabRoot>();
		if (root != null)
			root.OnWillDestroy();
		Destroy(go);
	}

	/// <summary>
	/// Removes every created object, pooled ones included (level unload).
	/// </summary>
	public static void CleanUpObjects() {
		Transform parent = CommonParent;
		for (int i = parent.childCount - 1; i >= 0; i--)
			Destroy(parent.GetChild(i).gameObject);
		pools.Clear();
	}
}
