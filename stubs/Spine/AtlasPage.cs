// Stand-in for the Spine runtime's AtlasPage: one texture of an atlas, filled in by a TextureLoader.
namespace Spine {
	public class AtlasPage {
		public string name;
		// The engine's texture, set by TextureLoader.Load.
		public object rendererObject;
		public int width, height;
	}
}
