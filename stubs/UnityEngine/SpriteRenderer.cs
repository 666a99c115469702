// Stand-in for the Unity engine's SpriteRenderer: a renderer of one sprite, tinted and flipped.
namespace UnityEngine {
	public sealed class SpriteRenderer : Renderer {
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }

		// The sprite's box, mirrored about the pivot when flipped.
		internal override bool GetLocalBounds(out Bounds local) {
			local = default(Bounds);
			if (sprite == null) return false;
			local = sprite.bounds;
			Vector3 c = local.center;
			local.center = new Vector3(flipX ? -c.x : c.x, c.y, c.z);
			return true;
		}
	}
}
