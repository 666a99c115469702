// Stand-in for the Unity engine's Resources: the assets are blank placeholders. The start registers the
// ones that the game looks up by name (a sprite sheet's sprites); any other Load gives a new placeholder.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Resources {
		static readonly Dictionary<string, Object[]> assets = new Dictionary<string, Object[]>();

		public static void Register(string path, params Object[] list) { assets[path] = list; }

		public static T Load<T>(string path) where T : Object {
			if (assets.TryGetValue(path, out Object[] list)) foreach (Object o in list) if (o is T t) return t;
			T blank = (T)Activator.CreateInstance(typeof(T), true);
			blank.name = path.Substring(path.LastIndexOf('/') + 1);
			assets[path] = new Object[] { blank };
			return blank;
		}

		public static T[] LoadAll<T>(string path) where T : Object {
			if (!assets.TryGetValue(path, out Object[] list)) return new T[0];
			return Array.ConvertAll(Array.FindAll(list, o => o is T), o => (T)o);
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
}
