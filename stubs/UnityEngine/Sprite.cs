// Stand-in for the Unity engine's Sprite: a blank image with a name and a size in world units.
namespace UnityEngine {
	public sealed class Sprite : Object {
		Bounds box = new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));

		// A blank sprite one unit square, pivot at its center (as Resources.Load gives).
		Sprite() { }

		// For the start: a sprite of the given size in world units; the pivot is a point in [0,1]²
		// of the sprite's rectangle (0.5, 0.5 is its center).
		public static Sprite Create(string name, Vector2 size, Vector2 pivot) {
			Sprite s = new Sprite();
			s.name = name;
			s.box = new Bounds(new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0f), new Vector3(size.x, size.y, 0f));
			return s;
		}
		public static Sprite Create(string name, Vector2 size) { return Create(name, size, new Vector2(0.5f, 0.5f)); }

		// The sprite's box in its own space, around its pivot.
		public Bounds bounds { get { return box; } }
	}
}
