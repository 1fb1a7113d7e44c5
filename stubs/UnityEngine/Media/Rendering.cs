// Stand-in for the Unity engine: renderers, materials, shaders and text meshes, kept as data (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine {
	public class Shader {
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
		public string name;
		public static Shader Find(string name) { return new Shader { name = name }; }
		// A stable id per property name.
		public static int PropertyToID(string name) {
			int id;
			if (!ids.TryGetValue(name, out id)) ids[name] = id = ids.Count + 1;
			return id;
		}
	}

	// Named float and colour values, as a material or property block holds them.
	public class ShaderValues {
		internal Dictionary<int, float> floats = new Dictionary<int, float>();
		internal Dictionary<int, Color> colors = new Dictionary<int, Color>();

		internal void CopyFrom(ShaderValues o) {
			floats = new Dictionary<int, float>(o.floats);
			colors = new Dictionary<int, Color>(o.colors);
		}
		public void SetFloat(int id, float value) { floats[id] = value; }
		public float GetFloat(int id) { float v; return floats.TryGetValue(id, out v) ? v : 0f; }
		public void SetColor(int id, Color value) { colors[id] = value; }
		public Color GetColor(int id) { Color v; return colors.TryGetValue(id, out v) ? v : default(Color); }
		public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
		public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
		public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
		public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }
	}

	public class MaterialPropertyBlock : ShaderValues { }

	// The engine's materials are Objects; here the values are all it keeps. A new material has a white "_Color".
	public class Material : ShaderValues {
		public string name;
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; SetColor("_Color", Color.white); }
		public Material(Material source) { name = source.name; shader = source.shader; CopyFrom(source); }
		public bool HasProperty(string name) {
			int id = Shader.PropertyToID(name);
			return floats.ContainsKey(id) || colors.ContainsKey(id);
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		Material mat;
		readonly MaterialPropertyBlock block = new MaterialPropertyBlock();

		// The engine gives each renderer its own material on first use; a new one when none is set.
		public Material material { get { return mat ?? (mat = new Material((Shader)null)); } set { mat = value; } }
		public void GetPropertyBlock(MaterialPropertyBlock dest) { dest.CopyFrom(block); }
		public void SetPropertyBlock(MaterialPropertyBlock source) { block.CopyFrom(source); }
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer { }

	public class ParticleSystemRenderer : Renderer { }

	public class TextMesh : Component {
		public string text = "";
		public Color color = Color.white;
	}
}
