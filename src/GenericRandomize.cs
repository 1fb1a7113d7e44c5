/*
 * Runs the subclass's Randomize at Start and each time OnRemovedFromPool is called.
 */
using UnityEngine;

public abstract class GenericRandomize : MonoBehaviour, ObjectPoolCallbacks.IOnRemovedFromPool
{
    private void Start()
    {
        Randomize();
    }

    public void OnRemovedFromPool()
    {
        Randomize();
    }

    protected abstract void Randomize();
}
