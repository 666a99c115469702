// Stand-in for the Unity engine's Animator: plays the states of its RuntimeAnimatorController, one per layer.
// Once a frame, after the scripts' Update as in the engine, it carries out the Play calls made since, advances
// the states' time, sends their animation events and takes the transitions. Transitions are instant.
// Entering a state turns on or off the objects that its clip's active curves name.
// A state that the controller doesn't know lasts unknownStateLength and doesn't loop.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public sealed class Animator : Behaviour {
		const float unknownStateLength = 1f;

		// Raised when an Animator enters a state (the start shows it).
		public static event Action<Animator, string> statePlayed;
		// Raised when a state turns an object on or off (the start shows it).
		public static event Action<GameObject> activeSet;

		RuntimeAnimatorController controller;
		[NonSerialized] AnimatorStateInfo[] layers = new AnimatorStateInfo[1];
		[NonSerialized] readonly HashSet<string> triggers = new HashSet<string>();
		// As in the engine, a Play call takes effect at the next update.
		[NonSerialized] readonly List<(int layer, string state, float time)> pending = new List<(int, string, float)>();

		public float speed { get; set; } = 1f;
		public AnimatorUpdateMode updateMode { get; set; }

		// Setting it on a playing Animator starts it over in the defaults of the new controller.
		public RuntimeAnimatorController runtimeAnimatorController {
			get { return controller; }
			set {
				controller = value;
				if (isActiveAndEnabled) OnEnable();
			}
		}

		#region Control
		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		// layer -1: the first layer that has the state. normalizedTime: where in the state to start; left out,
		// a state that is already playing goes on instead of starting over.
		public void Play(string stateName, int layer, float normalizedTime) {
			if (!isActiveAndEnabled) return;
			if (layer < 0) layer = LayerOf(stateName);
			pending.RemoveAll(p => p.layer == layer);
			pending.Add((layer, stateName, normalizedTime));
		}

		// Stays set until a transition uses it.
		public void SetTrigger(string name) { if (isActiveAndEnabled) triggers.Add(name); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			return layerIndex >= 0 && layerIndex < layers.Length ? layers[layerIndex] : default(AnimatorStateInfo);
		}

		public bool IsInTransition(int layerIndex) { return false; }

		// The engine's hash of a name: its CRC-32.
		public static int StringToHash(string name) {
			return (int)Application.Crc32(System.Text.Encoding.UTF8.GetBytes(name));
		}
		#endregion

		#region Playing
		// Enabling starts every layer over in its default state, with no trigger set, as the engine does.
		void OnEnable() {
			layers = new AnimatorStateInfo[controller == null ? 1 : controller.layerCount];
			for (int i = 0; i < layers.Length; i++) {
				string first = controller == null ? null : controller.DefaultState(i);
				if (first != null) Enter(i, first, 0f);
			}
		}

		void OnDisable() {
			triggers.Clear();
			pending.Clear();
		}

		void LateUpdate() {
			if (updateMode == AnimatorUpdateMode.AnimatePhysics) return;
			Step(updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
		}

		void FixedUpdate() {
			if (updateMode == AnimatorUpdateMode.AnimatePhysics) Step(Time.fixedDeltaTime);
		}

		void Step(float dt) {
			var plays = pending.ToArray();
			pending.Clear();
			foreach (var p in plays) Enter(p.layer, p.state, p.time);
			for (int i = 0; i < layers.Length; i++) {
				AnimatorStateInfo s = layers[i];
				if (s.name == null) continue;
				float from = s.time;
				bool first = s.fresh;
				s.time += dt * speed;
				s.fresh = false;
				layers[i] = s;
				SendEvents(s, from, first);
				// An event may have turned the Animator off or started it over.
				if (!isActiveAndEnabled) return;
				if (i < layers.Length && layers[i].name == s.name) TakeTransition(i);
			}
		}

		void Enter(int layer, string state, float normalizedTime) {
			if (layer >= layers.Length) {
				Debug.LogWarning("Animator '" + name + "' has no layer " + layer);
				return;
			}
			AnimatorStateInfo cur = layers[layer];
			bool same = cur.name == state;
			if (float.IsNegativeInfinity(normalizedTime)) {
				if (same) return;
				normalizedTime = 0f;
			}
			int i = controller == null ? -1 : controller.Find(state, layer);
			AnimatorStateInfo s = new AnimatorStateInfo {
				name = state, layer = layer, fresh = true,
				length = i < 0 ? unknownStateLength : controller.states[i].length,
				loop = i >= 0 && controller.states[i].loop
			};
			s.time = normalizedTime * s.length;
			layers[layer] = s;
			if (controller != null) {
				foreach (var a in controller.actives) {
					Transform t = a.state == state ? transform.Find(a.path) : null;
					if (t == null) continue;
					t.gameObject.SetActive(a.active);
					activeSet?.Invoke(t.gameObject);
				}
			}
			// A new state, or the same one started over; a mere seek within the state is not reported.
			if (!same || normalizedTime == 0f && cur.time > 0f) statePlayed?.Invoke(this, state);
		}

		int LayerOf(string state) {
			int i = controller == null ? -1 : controller.Find(state, -1);
			return i < 0 ? 0 : controller.states[i].layer;
		}

		// Transitions from any state are tried first, as in the engine. One is taken when its trigger is set
		// (using it up) or, with no trigger, when the state has reached its end.
		void TakeTransition(int layer) {
			if (controller == null) return;
			AnimatorStateInfo s = layers[layer];
			for (int pass = 0; pass < 2; pass++) {
				foreach (var t in controller.transitions) {
					if ((t.from == null) != (pass == 0) || t.from != null && t.from != s.name) continue;
					if (LayerOf(t.to) != layer) continue;
					if (t.trigger == null ? s.normalizedTime < 1f : !triggers.Remove(t.trigger)) continue;
					Enter(layer, t.to, 0f);
					return;
				}
			}
		}
		#endregion

		#region Animation events
		// The events whose time the state passed in this step (from its start included on its first step);
		// a looping state sends them again on each loop.
		void SendEvents(AnimatorStateInfo s, float from, bool first) {
			if (controller == null || s.time <= from && !first) return;
			bool loops = s.loop && s.length > 0f;
			foreach (var e in controller.events) {
				if (e.state != s.name) continue;
				float t = e.time + (loops ? (float)Math.Floor(from / s.length) * s.length : 0f);
				for (; t <= s.time; t += loops ? s.length : float.PositiveInfinity)
					if (t > from || first && t == from) SendEvent(e.method, e.parameter);
			}
		}

		// As SendMessage: every script on this object with a method of that name, taking no argument or one.
		void SendEvent(string method, object parameter) {
			bool received = false;
			foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>()) {
				MethodInfo m = EngineLoop.FindMessage(mb.GetType(), method);
				if (m == null) continue;
				received = true;
				ParameterInfo[] ps = m.GetParameters();
				object[] args = null;
				if (ps.Length == 1) {
					Type pt = ps[0].ParameterType;
					args = new[] { pt.IsInstanceOfType(parameter) ? parameter : pt.IsValueType ? Activator.CreateInstance(pt) : null };
				}
				try {
					m.Invoke(mb, args);
				} catch (TargetInvocationException ex) {
					Debug.LogException(ex.InnerException);
				}
			}
			if (!received) Debug.LogError("AnimationEvent '" + method + "' on Animator '" + name + "' has no receiver!");
		}
		#endregion
	}
}
