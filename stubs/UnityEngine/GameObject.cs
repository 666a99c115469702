// Stand-in for the Unity engine's GameObject: components, activation, layer and tag.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		bool active = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, null) { }
		public GameObject(string name, params Type[] components) {
			this.name = name;
			Type tt = Array.Find(components ?? new Type[0], t => typeof(Transform).IsAssignableFrom(t));
			Transform tr = (Transform)Activator.CreateInstance(tt ?? typeof(Transform), true);
			tr.gameObject = this;
			this.components.Add(tr);
			EngineLoop.Register(this);
			if (components != null) foreach (Type t in components) if (t != tt) AddComponent(t);
		}
		// Used by Instantiate: a bare object whose transform is added by the cloner.
		internal GameObject(string name, bool bare) { this.name = name; }

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		/// <summary>
		/// Any int is kept in this stub, while the engine accepts only layers 0 to 31 and logs an
		/// error for others.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is kept in this stub, while the engine throws a UnityException for a tag that
		/// is not defined.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get {
				if (!active || isAsset || destroyed) return false;
				Transform p = transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value) {
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) EngineLoop.HierarchyActiveChanged(this, !was);
		}

		public static GameObject Find(string name) {
			foreach (GameObject go in EngineLoop.AllObjects()) {
				if (!go.activeInHierarchy) continue;
				if (name.Contains("/")) {
					string n = name.TrimStart('/');
					if (go.transform.parent == null) {
						if (n == go.name) return go;
						if (n.StartsWith(go.name + "/")) {
							Transform t = go.transform.Find(n.Substring(go.name.Length + 1));
							if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
						}
					}
				} else if (go.name == name) return go;
			}
			return null;
		}

		#region Components
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Cloner.FillSerializedFields(c);
			EngineLoop.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) {
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>() {
			List<T> list = new List<T>();
			Collect(list, false, true);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) {
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			List<T> list = new List<T>();
			Collect(list, true, includeInactive);
			return list.ToArray();
		}
		public T GetComponentInParent<T>() {
			for (Transform t = transform; t != null; t = t.parent) {
				if (!t.gameObject.activeInHierarchy) continue;
				T c = t.gameObject.GetComponent<T>();
				if (c != null && !c.Equals(null)) return c;
			}
			return default(T);
		}

		void Collect<T>(List<T> list, bool deep, bool includeInactive) {
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components) if (c is T t && !c.destroyed) list.Add(t);
			if (!deep) return;
			foreach (Transform child in transform.children) child.gameObject.Collect(list, true, includeInactive);
		}
		#endregion
	}
}
