// Stand-in for the Unity engine's Object: names, identity, a destroyed object equal to null,
// Instantiate, Destroy and the object searches.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		static int nextId = 1;
		internal int instanceId = nextId++;
		internal bool destroyed;

		string objectName = "";
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public int GetInstanceID() { return instanceId; }

		/// <summary>
		/// The type is given by its short name, as "Cube (GameObject)", where Unity gives the full
		/// one, as "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		#region Null semantics
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object u ? this == u : o == null && IsNull(this); }
		public override int GetHashCode() { return instanceId; }
		#endregion

		#region Instantiate
		public static T Instantiate<T>(T original) where T : Object {
			return (T)Cloner.Clone(original, null, false);
		}
		public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object {
			return (T)Cloner.Clone(original, parent, instantiateInWorldSpace);
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			return (T)Cloner.Clone(original, null, false, true, position, rotation);
		}
		#endregion

		#region Destroy
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) {
			if (IsNull(obj)) return;
			EngineLoop.QueueDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj) {
			if (IsNull(obj)) return;
			EngineLoop.DestroyNow(obj);
		}
		#endregion

		#region Find
		public static T FindObjectOfType<T>() where T : Object { return FindObjectOfType<T>(false); }
		public static T FindObjectOfType<T>(bool includeInactive) where T : Object {
			return (T)FindObjectOfType(typeof(T), includeInactive);
		}
		public static Object FindObjectOfType(Type type) { return FindObjectOfType(type, false); }
		public static Object FindObjectOfType(Type type, bool includeInactive) {
			foreach (Object o in EngineLoop.FindObjects(type, includeInactive)) return o;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType<T>(false); }
		public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object {
			List<T> list = new List<T>();
			foreach (Object o in EngineLoop.FindObjects(typeof(T), includeInactive)) list.Add((T)o);
			return list.ToArray();
		}
		#endregion
	}
}
