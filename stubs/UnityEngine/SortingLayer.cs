// Stand-in for the Unity engine's SortingLayer: the project's sorting layers, named by the start.
using System.Collections.Generic;

namespace UnityEngine {
	public struct SortingLayer {
		// The current layer names in drawing order; each name keeps the id it was first given ("Default" is 0).
		static readonly List<string> order = new List<string> { "Default" };
		static readonly Dictionary<string, int> ids = new Dictionary<string, int> { { "Default", 0 } };

		// 0 (the Default layer) for an unknown name.
		public static int NameToID(string name) {
			return name != null && order.Contains(name) ? ids[name] : 0;
		}
		public static string IDToName(int id) {
			foreach (string n in order) if (ids[n] == id) return n;
			return "<unknown layer>";
		}

		// For the start: the project's sorting layers, back to front; "Default" is kept (first if not named).
		public static void SetLayerNames(params string[] names) {
			order.Clear();
			foreach (string n in names) if (!order.Contains(n)) order.Add(n);
			if (!order.Contains("Default")) order.Insert(0, "Default");
			foreach (string n in order) if (!ids.ContainsKey(n)) ids[n] = ids.Count;
		}
	}
}
