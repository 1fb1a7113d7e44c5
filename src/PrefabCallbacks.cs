/// <summary>
/// Implemented by components of prefabs; <see cref="PrefabRoot"/> calls them.
/// </summary>
public static class PrefabCallbacks {
	public interface IOnWillDestroy {
		void OnWillDestroy();
	}
}
