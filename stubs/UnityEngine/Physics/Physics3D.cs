// Stand-in for the Unity engine's 3D physics: types only, as nothing in the game moves in 3D.
namespace UnityEngine {
	public class Collider : Component {
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class Collision {
	}
}
