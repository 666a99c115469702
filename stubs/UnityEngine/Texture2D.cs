// Stand-in for the Unity engine's Texture2D: a blank texture of a given size.
namespace UnityEngine {
	public sealed class Texture2D : Texture {
		Texture2D() { }
		public Texture2D(int width, int height) : base(width, height) { }
	}
}
