// Stand-in for the Unity engine: cameras, GL and the UI canvas parts, kept as data (nothing is drawn).
namespace UnityEngine {
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2 }

	public class Camera : Behaviour {
		public RenderTexture targetTexture;
		// The viewport in 0..1 screen units.
		public Rect rect = new Rect(0, 0, 1, 1);
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public float depth;
	}

	public static class GL {
		// Clears the active render target in the engine; nothing is drawn here.
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
	}
}

namespace UnityEngine.UI {
	public class CanvasScaler : MonoBehaviour { }

	public class GraphicRaycaster : MonoBehaviour {
		// The camera UI hits are worked out through; none for a screen-space overlay canvas.
		public virtual Camera eventCamera { get { return null; } }
	}
}
