// Stand-in for the Unity engine's Texture: a size in pixels and no image.
namespace UnityEngine {
	public class Texture : Object {
		int w, h;

		protected Texture() { }
		internal Texture(int width, int height) { w = width; h = height; }

		public int width { get { return w; } }
		public int height { get { return h; } }
	}
}
