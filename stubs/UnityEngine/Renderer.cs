// Stand-in for the Unity engine's Renderer: the drawing settings of a component; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine {
	public class Renderer : Component {
		Material[] shared = new Material[0];
		int layerId;
		int order;
		// The materials this renderer copied for itself on a read of material.
		[System.NonSerialized] readonly List<Material> own = new List<Material>();

		public bool enabled { get; set; } = true;

		#region Materials
		// Reading material gives this renderer its own copy of the shared material, as the engine does.
		public Material material {
			get { return shared.Length == 0 ? null : Own(0); }
			set { sharedMaterial = value; }
		}
		public Material sharedMaterial {
			get { return shared.Length == 0 ? null : shared[0]; }
			set {
				if (shared.Length == 0) shared = new Material[1];
				shared[0] = value;
			}
		}

		Material Own(int i) {
			Material m = shared[i];
			if (m == null || own.Contains(m)) return m;
			Material copy = new Material(m);
			copy.name = m.name + " (Instance)";
			own.Add(copy);
			return shared[i] = copy;
		}
		#endregion

		#region Sorting
		public int sortingLayerID { get { return layerId; } set { layerId = value; } }
		public string sortingLayerName {
			get { return SortingLayer.IDToName(layerId); }
			set { layerId = SortingLayer.NameToID(value); }
		}
		// Kept in the 16-bit range that the engine stores.
		public int sortingOrder {
			get { return order; }
			set { order = Mathf.Clamp(value, short.MinValue, short.MaxValue); }
		}
		#endregion

		#region Bounds
		// The world-space box around what would be drawn; a point at the object's position if nothing.
		public Bounds bounds {
			get {
				Bounds local;
				if (!GetLocalBounds(out local)) return new Bounds(transform.position, Vector3.zero);
				return ToWorld(transform, local);
			}
		}

		internal virtual bool GetLocalBounds(out Bounds local) {
			local = default(Bounds);
			return false;
		}

		// The axis-aligned box around the eight transformed corners of a local box.
		static Bounds ToWorld(Transform t, Bounds local) {
			Vector3 c = local.center, e = local.extents;
			Vector3 min = Vector3.zero, max = Vector3.zero;
			for (int i = 0; i < 8; i++) {
				Vector3 p = t.TransformPoint(new Vector3(
					c.x + ((i & 1) == 0 ? -e.x : e.x), c.y + ((i & 2) == 0 ? -e.y : e.y), c.z + ((i & 4) == 0 ? -e.z : e.z)));
				if (i == 0) { min = max = p; continue; }
				min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
				max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
			}
			return new Bounds((min + max) * 0.5f, max - min);
		}
		#endregion
	}
}
