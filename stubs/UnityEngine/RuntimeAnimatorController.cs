// Stand-in for the Unity engine's RuntimeAnimatorController: the state machine that an Animator plays, in
// the plainest form. The start fills it in: the states of each layer (the first one of a layer is its
// default), the transitions between them, animation events, and objects that a state turns on or off.
using System.Collections.Generic;

namespace UnityEngine {
	public class RuntimeAnimatorController : Object {
		internal readonly List<(string name, float length, bool loop, int layer)> states = new List<(string, float, bool, int)>();
		internal readonly List<(string from, string to, string trigger)> transitions = new List<(string, string, string)>();
		internal readonly List<(string state, float time, string method, object parameter)> events = new List<(string, float, string, object)>();
		internal readonly List<(string state, string path, bool active)> actives = new List<(string, string, bool)>();

		public RuntimeAnimatorController() { }
		public RuntimeAnimatorController(string name) { this.name = name; }

		// A state lasting length seconds on a layer; a looping one starts over at its end.
		public RuntimeAnimatorController AddState(string name, float length, bool loop = false, int layer = 0) {
			states.Add((name, Mathf.Max(0f, length), loop, layer));
			return this;
		}

		// A transition from a state (null: from any state) to another of the same layer, taken when the
		// trigger is set (which uses it up) or, with no trigger, when the state reaches its end.
		public RuntimeAnimatorController AddTransition(string from, string to, string trigger = null) {
			transitions.Add((from, to, trigger));
			return this;
		}

		// An animation event: at time seconds into the state, the method of that name is called on the
		// scripts of the Animator's object, with the parameter if the method takes one.
		public RuntimeAnimatorController AddEvent(string state, float time, string method, object parameter = null) {
			events.Add((state, time, method, parameter));
			return this;
		}

		// A clip's active curve: on entering the state, the object at path under the Animator is turned on or off.
		public RuntimeAnimatorController AddActive(string state, string path, bool active) {
			actives.Add((state, path, active));
			return this;
		}

		internal int layerCount {
			get {
				int n = 1;
				foreach (var s in states) n = Mathf.Max(n, s.layer + 1);
				return n;
			}
		}

		// The index of the named state on that layer (-1: on any layer), or -1.
		internal int Find(string state, int layer) {
			for (int i = 0; i < states.Count; i++)
				if (states[i].name == state && (layer < 0 || states[i].layer == layer)) return i;
			return -1;
		}

		internal string DefaultState(int layer) {
			foreach (var s in states) if (s.layer == layer) return s.name;
			return null;
		}
	}
}
