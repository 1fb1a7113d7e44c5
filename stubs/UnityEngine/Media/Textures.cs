// Stand-in for the Unity engine: textures, render textures and sprites, kept as data (nothing is drawn).
namespace UnityEngine {
	public class Texture : Object {
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	// A real pixel array; coordinates outside the texture wrap round (the engine's default repeat mode).
	public class Texture2D : Texture {
		readonly Color[] pixels;
		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
		int Index(int x, int y) { return Mod(y, height) * width + Mod(x, width); }
		static int Mod(int v, int n) { return (v % n + n) % n; }
		public Color GetPixel(int x, int y) { return pixels[Index(x, y)]; }
		public void SetPixel(int x, int y, Color color) { pixels[Index(x, y)] = color; }
		// Uploads to the graphics card in the engine; nothing to do here.
		public void Apply() { }
	}

	public class RenderTexture : Texture {
		public int depth;
		public RenderTexture(int width, int height, int depth) {
			this.width = width;
			this.height = height;
			this.depth = depth;
		}
	}

	public class Sprite : Object {
		public Texture2D texture;
		public Rect rect;
		public float pixelsPerUnit;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) {
			return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit };
		}
	}
}
