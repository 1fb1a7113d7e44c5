/// <summary>
/// Implemented by components of pooled objects; <see cref="PooledObject"/> calls them.
/// </summary>
public static class ObjectPoolCallbacks {
	public interface IOnRemovedFromPool {
		void OnRemovedFromPool();
	}

	public interface IOnReturnToPool {
		void OnReturnToPool();
	}
}
