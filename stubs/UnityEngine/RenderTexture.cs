// Stand-in for the Unity engine's RenderTexture: a blank render target of a given size.
namespace UnityEngine {
	public sealed class RenderTexture : Texture {
		RenderTexture() { }
		public RenderTexture(int width, int height, int depth) : base(width, height) { }
	}
}
