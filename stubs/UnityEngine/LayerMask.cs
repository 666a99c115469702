// Stand-in for the Unity engine's LayerMask: a bit mask of layers, and the table of layer names
// (the engine's built-in layers; the project's own layers are named by the start).
using System;

namespace UnityEngine {
	public struct LayerMask {
		static readonly string[] names = new string[32];
		int m_Mask;

		static LayerMask() {
			for (int i = 0; i < names.Length; i++) names[i] = "";
			names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
		}

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

		// Stand-in only: names a user layer (8-31), as the project's tag manager does.
		public static void SetLayerName(int layer, string layerName) {
			if (layer < 0 || layer >= names.Length) throw new ArgumentOutOfRangeException(nameof(layer));
			names[layer] = layerName ?? "";
		}

		public static int NameToLayer(string layerName) {
			if (string.IsNullOrEmpty(layerName)) return -1;
			return Array.IndexOf(names, layerName);
		}

		// The mask of the named layers; unknown names add nothing.
		public static int GetMask(params string[] layerNames) {
			if (layerNames == null) throw new ArgumentNullException(nameof(layerNames));
			int mask = 0;
			foreach (string n in layerNames) {
				int layer = NameToLayer(n);
				if (layer != -1) mask |= 1 << layer;
			}
			return mask;
		}
	}
}
