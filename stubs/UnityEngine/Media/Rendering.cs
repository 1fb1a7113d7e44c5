// Stand-in for the Unity engine: renderers, materials, shaders and text meshes, kept as data (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine {
	public class Shader : Object {
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
		// A stable id per property name.
		public static int PropertyToID(string name) {
			int id;
			if (!ids.TryGetValue(name, out id)) ids[name] = id = ids.Count + 1;
			return id;
		}
	}

	// Float values by shader property id.
	public class MaterialPropertyBlock {
		internal readonly Dictionary<int, float> floats = new Dictionary<int, float>();
		public void SetFloat(int id, float value) { floats[id] = value; }
		public float GetFloat(int id) { float v; return floats.TryGetValue(id, out v) ? v : 0f; }
		internal void CopyTo(MaterialPropertyBlock o) {
			o.floats.Clear();
			foreach (var p in floats) o.floats[p.Key] = p.Value;
		}
	}

	// A new material has a white "_Color", as the engine's default shaders do.
	public class Material : Object {
		readonly MaterialPropertyBlock values = new MaterialPropertyBlock();
		readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();
		public Material(Shader shader) { SetColor("_Color", Color.white); }
		public bool HasProperty(string name) {
			int id = Shader.PropertyToID(name);
			return values.floats.ContainsKey(id) || colors.ContainsKey(id);
		}
		public void SetFloat(string name, float value) { values.SetFloat(Shader.PropertyToID(name), value); }
		public float GetFloat(string name) { return values.GetFloat(Shader.PropertyToID(name)); }
		public void SetColor(string name, Color value) { colors[Shader.PropertyToID(name)] = value; }
		public Color GetColor(string name) { Color c; return colors.TryGetValue(Shader.PropertyToID(name), out c) ? c : default(Color); }
	}

	public class Renderer : Component {
		public bool enabled = true;
		[SerializeField] Material mat;
		readonly MaterialPropertyBlock block = new MaterialPropertyBlock();

		// The engine makes a material when none is set (and copies a shared one on first use; here it stays shared).
		public Material material {
			get { return mat ?? (mat = new Material((Shader)null)); }
			set { mat = value; }
		}
		public void GetPropertyBlock(MaterialPropertyBlock dest) { block.CopyTo(dest); }
		public void SetPropertyBlock(MaterialPropertyBlock source) { source.CopyTo(block); }
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer { }

	public class ParticleSystemRenderer : Renderer { }

	public class TextMesh : Component {
		public string text = "";
	}
}
