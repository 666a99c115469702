// Stand-in for the Unity engine's player loop: the start steps it a frame at a time. It sends the
// messages (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy) found by
// reflection, steps the coroutines, and carries out Destroy and scene loads at the end of the frame.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class EngineLoop {
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> components = new List<Component>();
		static readonly List<Component> toStart = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static float fixedTime;

		public static bool inFrame { get; private set; }
		// Called after each fixed step (the 2D physics stand-in hooks its contacts here).
		internal static event Action afterFixedStep;

		#region Frame
		public static void Step() {
			inFrame = true;
			Time.BeginFrame();
			RunStarts();
			fixedTime += Time.deltaTime;
			while (fixedTime >= Time.fixedDeltaTime && Time.timeScale > 0f) {
				fixedTime -= Time.fixedDeltaTime;
				Time.inFixedUpdate = true;
				Broadcast("FixedUpdate");
				afterFixedStep?.Invoke();
				Time.inFixedUpdate = false;
			}
			RunStarts();
			Broadcast("Update");
			StepCoroutines(false);
			Broadcast("LateUpdate");
			StepCoroutines(true);
			FinishFrame();
			Input.EndFrame();
			inFrame = false;
		}

		static void RunStarts() {
			while (toStart.Count > 0) {
				Component[] list = toStart.ToArray();
				toStart.Clear();
				foreach (Component c in list) {
					if (c.destroyed || c.started) continue;
					if (!c.isRunning) continue;
					c.started = true;
					Send(c, "Start");
				}
			}
		}

		static void Broadcast(string message) {
			foreach (Component c in components.ToArray()) {
				if (c.destroyed || !c.started || !c.isRunning) continue;
				Send(c, message);
			}
		}

		static void StepCoroutines(bool endOfFrame) {
			foreach (Coroutine co in coroutines.ToArray()) if (co.Ready(endOfFrame)) co.Step();
			coroutines.RemoveAll(co => co.done);
		}

		static void FinishFrame() {
			for (int i = 0; i < toDestroy.Count; i++) {
				KeyValuePair<Object, float> d = toDestroy[i];
				if (d.Value > Time.time) continue;
				toDestroy.RemoveAt(i--);
				DestroyNow(d.Key);
			}
			SceneManagement.SceneManager.LoadPending();
		}
		#endregion

		#region Messages
		internal static void Send(Component c, string message, params object[] args) {
			MethodInfo m = FindMessage(c.GetType(), message);
			if (m == null) return;
			try {
				// A message that returns an IEnumerator, such as a coroutine Start, is only
				// invoked here and its return value is dropped, so the iterator's body never runs;
				// the engine runs such a message as a coroutine.
				m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
		}

		// The most derived method of that name, private ones of base classes included, as the engine finds it.
		internal static MethodInfo FindMessage(Type type, string message) {
			if (!messages.TryGetValue(type, out Dictionary<string, MethodInfo> table)) messages[type] = table = new Dictionary<string, MethodInfo>();
			if (table.TryGetValue(message, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == message && m.GetParameters().Length <= 1 && !m.IsAbstract) { found = m; break; }
				}
				if (found != null) break;
			}
			return table[message] = found;
		}
		#endregion

		#region Lifecycle
		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void RegisterComponent(Component c) { components.Add(c); }

		internal static void ComponentAdded(Component c) {
			components.Add(c);
			if (!loading && c.gameObject.activeInHierarchy) Activate(c);
		}

		// While a scene is built, nothing wakes: as in the engine, the whole scene exists before the first Awake.
		static bool loading;
		internal static void Load(Action build) {
			loading = true;
			try { build(); } finally { loading = false; }
			foreach (GameObject go in AllObjects()) if (go.transform.parent == null && go.activeInHierarchy) HierarchyActiveChanged(go, true);
		}

		static void Activate(Component c) {
			if (c.destroyed) return;
			if (!c.awoken) {
				c.awoken = true;
				Send(c, "Awake");
				if (c.destroyed || !c.gameObject.activeInHierarchy) return;
			}
			if (!c.enableCalled && c.isRunning) {
				c.enableCalled = true;
				Send(c, "OnEnable");
				if (!c.started) toStart.Add(c);
			}
		}

		static void Deactivate(Component c) {
			if (c.enableCalled) {
				c.enableCalled = false;
				Send(c, "OnDisable");
			}
		}

		// Called when an object's activeInHierarchy changes: its subtree wakes or sleeps.
		internal static void HierarchyActiveChanged(GameObject go, bool nowActive) {
			if (loading) return;
			List<GameObject> tree = new List<GameObject>();
			CollectTree(go, tree);
			foreach (GameObject g in tree) {
				if (g.activeInHierarchy != nowActive) continue;
				foreach (Component c in g.components.ToArray()) {
					if (nowActive) Activate(c);
					else {
						Deactivate(c);
						if (c is MonoBehaviour mb) mb.StopAllCoroutines();
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b) {
			if (loading || !b.gameObject.activeInHierarchy) return;
			if (b.enabled) Activate(b);
			else Deactivate(b);
		}

		// Components added to inactive objects wait; this activates a whole new tree (Instantiate).
		internal static void TreeCreated(GameObject root) {
			if (root.activeInHierarchy) HierarchyActiveChanged(root, true);
		}

		internal static void AddCoroutine(Coroutine co) { coroutines.Add(co); }

		static void CollectTree(GameObject go, List<GameObject> list) {
			list.Add(go);
			foreach (Transform t in go.transform.children.ToArray()) CollectTree(t.gameObject, list);
		}
		#endregion

		#region Destroy
		internal static void QueueDestroy(Object obj, float delay) {
			toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj) {
			if (obj.destroyed) return;
			if (obj is GameObject go) {
				List<GameObject> tree = new List<GameObject>();
				CollectTree(go, tree);
				foreach (GameObject g in tree) foreach (Component c in g.components) EndComponent(c);
				Transform p = go.transform.parent;
				if (p != null) p.children.Remove(go.transform);
				foreach (GameObject g in tree) {
					g.destroyed = true;
					foreach (Component c in g.components) c.destroyed = true;
				}
				objects.RemoveAll(o => o.destroyed);
				components.RemoveAll(c => c.destroyed);
			} else if (obj is Component comp) {
				// Destroying a Transform is silently ignored in this stub, while the engine logs
				// an error saying the transform can't be destroyed.
				if (comp is Transform) return;
				EndComponent(comp);
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
				components.Remove(comp);
			} else obj.destroyed = true;
		}

		static void EndComponent(Component c) {
			if (c.destroyed) return;
			Deactivate(c);
			if (c is MonoBehaviour mb) mb.StopAllCoroutines();
			if (c.awoken) Send(c, "OnDestroy");
		}
		#endregion

		#region Scene
		internal static IEnumerable<GameObject> AllObjects() {
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed && !IsAsset(go)) yield return go;
		}

		internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive) {
			foreach (GameObject go in AllObjects()) {
				if (!includeInactive && !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) { yield return go; continue; }
				foreach (Component c in go.components.ToArray()) if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
			}
		}

		static bool IsAsset(GameObject go) {
			for (Transform t = go.transform; t != null; t = t.parent) if (t.gameObject.isAsset) return true;
			return false;
		}

		// Makes an object a prefab: a template outside the scene that Instantiate copies, never awake itself.
		public static GameObject MakePrefab(GameObject go) {
			bool was = go.activeInHierarchy;
			go.isAsset = true;
			if (was) HierarchyActiveChanged(go, false);
			return go;
		}

		// Destroys every scene object (a scene change, or quit).
		internal static void ClearScene() {
			// Every root object is destroyed, with no check for objects kept through scene loads
			// by DontDestroyOnLoad, which the engine leaves alive on a scene change.
			foreach (GameObject go in objects.ToArray()) {
				if (go.destroyed || go.transform.parent != null) continue;
				DestroyNow(go);
			}
			toStart.RemoveAll(c => c.destroyed);
			toDestroy.RemoveAll(d => d.Key.destroyed);
		}

		// The app quits: the engine destroys every scene object, so their OnDestroy runs.
		public static void Quit() { ClearScene(); }
		#endregion
	}
}
