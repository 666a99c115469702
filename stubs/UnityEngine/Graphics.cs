// Stand-in for the Unity engine's Graphics: nothing is drawn.
namespace UnityEngine {
	public static class Graphics {
		// Would draw source into dest through the material's shader; there is no image to draw.
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}
}
