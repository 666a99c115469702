// Stand-in for the Unity engine's Shader: a named placeholder; no shader code exists.
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class Shader : Object {
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		Shader() { }

		// The same placeholder for the same name.
		public static Shader Find(string name) {
			Shader s;
			if (!found.TryGetValue(name, out s)) found[name] = s = new Shader { name = name };
			return s;
		}
	}
}
