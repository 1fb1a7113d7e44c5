/// <summary>
/// A scene-wide manager; the lookup is Singleton's.
/// </summary>
public class Manager<T> : Singleton<T> where T : UnityEngine.MonoBehaviour {
}
