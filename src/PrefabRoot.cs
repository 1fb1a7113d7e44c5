using UnityEngine;

/// <summary>
/// Used on prefab root GameObjects, will call certain methods on objects in the prefab when them methods are called on the prefab. Helps with run-time constructed objects only having to store variables in the top root object of an object from a prefab.
/// </summary>
public class PrefabRoot : MonoBehaviour
{
    delegate void Callback();

    Callback onWillDestroy;

    /// <summary>
    /// Defaults to true, so a PrefabRoot added by hand still gathers receivers.
    /// </summary>
    [HideInInspector]
    public bool hasWillDestroy = true;

    /// <summary>
    /// Checks to see if the prefab will need specific callback methods. Callback methods will not ever be called if this method is not used at least once.
    /// </summary>
    public static void CheckIfNeeded(GameObject prefab)
    {
        // Only active children count. A PrefabRoot is added only when at least one receiver
        // exists.
        var willDestroy = prefab.GetComponentInChildren<PrefabCallbacks.IOnWillDestroy>(false) != null;

        if (willDestroy)
        {
            var instance = prefab.GetOrAddComponent<PrefabRoot>();
            instance.hasWillDestroy = willDestroy;
        }
    }

	void Awake()
    {		
        if (hasWillDestroy)
        {
            // Receivers are gathered once in Awake, so ones added or activated later are skipped.
            foreach (var callback in GetComponentsInChildren<PrefabCallbacks.IOnWillDestroy>(false))
            {
                onWillDestroy += callback.OnWillDestroy;
            }
        }
    }

    /// <summary>
    ///  Should only be called via Unity when this <see cref="GameObject"/>, a parent, or a child, is about to be destroyed. Other objects will use it if need be.
    /// </summary>
    public void OnWillDestroy()
    {
        if (onWillDestroy != null)
        {
            onWillDestroy();
        }
    }
}
