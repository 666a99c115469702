// Stand-in for the Unity engine's serialization as far as Instantiate and new components need it:
// a copy of an object tree with its serialized fields, references inside the tree pointing at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine {
	static class Cloner {
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly engine = typeof(Object).Assembly;

		internal static Object Clone(Object original, Transform parent, bool worldSpace,
				bool place = false, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion)) {
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) return CloneAsset(original);

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(src, map);
			copy.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			}
			Transform t = copy.transform;
			if (parent != null) {
				t.parentT = parent;
				parent.children.Add(t);
				if (worldSpace) {
					t.position = src.transform.position;
					t.rotation = src.transform.rotation;
				}
			}
			if (place) { t.position = position; t.rotation = rotation; }
			EngineLoop.TreeCreated(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map) {
			GameObject go = new GameObject(src.name, true);
			go.layer = src.layer;
			go.tag = src.tag;
			map[src] = go;
			foreach (Component c in src.components) {
				if (c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = go;
				go.components.Add(n);
				map[c] = n;
			}
			// After the components: the transform comes first.
			if (!src.activeSelf) go.SetActive(false);
			EngineLoop.Register(go);
			foreach (Component c in go.components) EngineLoop.RegisterComponent(c);
			foreach (Transform child in src.transform.children) {
				GameObject cg = CopyTree(child.gameObject, map);
				cg.transform.parentT = go.transform;
				go.transform.children.Add(cg.transform);
			}
			return go;
		}

		static Object CloneAsset(Object original) {
			Object o = (Object)FormatterServices.GetUninitializedObject(original.GetType());
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			// Every instance field of the original is copied, serialized or not, into an object
			// whose constructor and field initializers never run, whereas the engine builds the
			// asset's copy and fills in only its serialized fields.
			for (Type t = original.GetType(); t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields)) f.SetValue(o, Copy(f.GetValue(original), map));
			o.instanceId = new Object().GetInstanceID();
			o.name = original.name + "(Clone)";
			return o;
		}

		#region Fields
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType) {
				bool engineType = t.Assembly == engine;
				foreach (FieldInfo f in t.GetFields(Fields)) {
					if (f.IsNotSerialized || f.IsInitOnly && !engineType) continue;
					if (!engineType && !IsSerialized(f)) continue;
					f.SetValue(to, Copy(f.GetValue(from), map));
				}
			}
		}

		static bool IsSerialized(FieldInfo f) {
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
			return IsSerializableType(f.FieldType);
		}

		static bool IsSerializableType(Type t) {
			// Arrays of arrays, lists of lists and multidimensional arrays count as serializable
			// here, though the engine does not serialize fields of those types.
			if (t.IsArray) return IsSerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.Assembly == engine) return t.IsValueType || t.IsSerializable;
			return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsAbstract;
		}

		static object Copy(object value, Dictionary<Object, Object> map) {
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || value is Delegate) return value;
			if (value is Array a) {
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)value) n.Add(Copy(e, map));
				return n;
			}
			if (!t.IsSerializable) return value;
			object copy = t.IsValueType ? value : FormatterServices.GetUninitializedObject(t);
			for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(Fields)) {
					// Every field of a nested serializable class is copied, private ones included,
					// while the engine copies only its public fields and those marked
					// SerializeField.
					if (f.IsNotSerialized) continue;
					f.SetValue(copy, Copy(f.GetValue(value), map));
				}
			return copy;
		}
		#endregion

		#region New components
		// As the engine fills a new script's serialized fields: arrays, lists and serializable classes are
		// never null, and strings are empty.
		internal static void FillSerializedFields(object target) {
			Type type = target.GetType();
			if (type.Assembly == engine) return;
			for (Type t = type; t != null && t.Assembly != engine; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields)) {
					if (f.IsNotSerialized || f.IsInitOnly || f.GetValue(target) != null || !IsSerialized(f)) continue;
					Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(target, "");
					else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
					else if (!ft.IsValueType && !typeof(Object).IsAssignableFrom(ft)) {
						object v = Activator.CreateInstance(ft, true);
						FillSerializedFields(v);
						f.SetValue(target, v);
					}
				}
		}
		#endregion
	}
}
