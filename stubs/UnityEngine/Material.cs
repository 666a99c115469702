// Stand-in for the Unity engine's Material: a shader and named property values, kept as set.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Material : Object {
		// Placeholder shaders have no defaults of their own; the main color starts white.
		readonly Dictionary<string, object> props = new Dictionary<string, object> { { "_Color", Color.white } };

		// A blank material, as Resources.Load gives for a material that the start did not register.
		Material() { shader = Shader.Find("Standard"); }
		public Material(Shader shader) {
			if (shader == null) throw new ArgumentNullException("shader");
			this.shader = shader;
		}
		public Material(Material source) {
			if (source == null) throw new ArgumentNullException("source");
			shader = source.shader;
			name = source.name;
			props = new Dictionary<string, object>(source.props);
		}

		public Shader shader { get; set; }

		// The main color and texture are the "_Color" and "_MainTex" properties.
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetFloat(string name, float value) { props[name] = value; }
		public float GetFloat(string name) { return Get<float>(name); }
		public void SetColor(string name, Color value) { props[name] = value; }
		public Color GetColor(string name) { return Get<Color>(name); }
		public void SetTexture(string name, Texture value) { props[name] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(name); }

		// An unset property reads as zero (or null).
		T Get<T>(string name) {
			object v;
			return props.TryGetValue(name, out v) && v is T ? (T)v : default(T);
		}
	}
}
