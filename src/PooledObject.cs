using UnityEngine;

/// <summary>
/// Callbacks that are sent from the library to <see cref="GameObject"/>s when <see cref="GameObject"/>s are pooled or when it is about to be destroyed.
/// </summary>
public class PooledObject : MonoBehaviour
{
    delegate void PoolCallback();

    // internal (not public)
    [System.NonSerialized]
    ObjectPool parentPool = null;
    PoolCallback onRemovedFromPool = null;
    PoolCallback onReturnToPool = null;

    /// <summary>
    /// Whether or not this <see cref="PooledObject"/> is currently in the <see cref="ObjectPool"/>.
    /// </summary>
    public bool isCurrentlyInPool = false;

    // <summary>
    // Whether the <see cref="PooledObject"/> has been initialized or not.
    // </summary>
    bool isInitialized = true;

    /// <summary>
    /// Whether or not this <see cref="PooledObject"/> is pooled.
    /// </summary>
    public bool isPooled
    {
        get { return parentPool != null; }
    }
    /// <summary>
    /// This is called by the Object Pool on Instantiate. Only run by the object pool, not by the user.
    /// </summary>
    public void Initialize(ObjectPool parentPool, bool hasRemovedCallbacks = true, bool hasReturnCallbacks = true)
    {		
        // Calling Initialize again adds every callback a second time.
        this.parentPool = parentPool;
        isInitialized = true;

        gameObject.name = parentPool.name;

        if (hasRemovedCallbacks)
        {
            // Only children active at this point are collected, and only once, so parts added or
            // activated later are never notified.
            foreach (var callback in GetComponentsInChildren<ObjectPoolCallbacks.IOnRemovedFromPool>(false))
            {
                onRemovedFromPool += callback.OnRemovedFromPool;
            }
        }

        if (hasReturnCallbacks)
        {
            foreach (var callback in GetComponentsInChildren<ObjectPoolCallbacks.IOnReturnToPool>(false))
            {
                onReturnToPool += callback.OnReturnToPool;
            }
        }

        isCurrentlyInPool = true;
    }
    /// <summary>
    /// Called when an object is removed from an <see cref="ObjectPool"/> (via the <see cref="ObjectPool.TryGetNextObject"/> function. This is only called if a pool has been warmed up.
    /// </summary>
    public void OnRemovedFromPool()
    {
        // The first removal after Initialize only clears the flag and skips the callbacks; later
        // removals fire them.
        if (isInitialized)
        {
            isInitialized = false;
        }
        else if (onRemovedFromPool != null)
        {
            onRemovedFromPool();
        }

        isCurrentlyInPool = false;
    }
    /// <summary>
    /// <para>Returns the <see cref="PooledObject"/> to it's <see cref="ObjectPool"/>.</para>
    /// <para>Will fail silently if the <see cref="PooledObject"/> isn't pooled or has already been returned to the pool.</para>
    /// </summary>
    public void ReturnToPool()
    {
        // A second return, or a return on an unpooled object, does nothing. Return callbacks run
        // before the pool takes the object back.
        if (isPooled && !isCurrentlyInPool)
        {
            if (onReturnToPool != null)
            {
                onReturnToPool();
            }

            parentPool.ReturnObject(this);

            isCurrentlyInPool = true;
        }
    }
}
