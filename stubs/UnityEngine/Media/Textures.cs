// Stand-in for the Unity engine: textures, render textures and sprites, kept as data (nothing is drawn).
namespace UnityEngine {
	// A real pixel array; coordinates outside the texture wrap round (the engine's default repeat mode).
	public class Texture2D : Object {
		public int width { get; }
		public int height { get; }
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

	// A camera's target; nothing is drawn into it here.
	public class RenderTexture : Object {
		public RenderTexture(int width, int height, int depth) { }
	}

	// An image that renderers show; nothing here reads its pixels.
	public class Sprite : Object {
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
	}
}
