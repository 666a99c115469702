// Stand-in for the Unity engine's UnityEventBase: the listeners added at run time. As in the engine
// they are not serialized, so a copy made by Instantiate starts with none.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
	[Serializable]
	public abstract class UnityEventBase {
		// Made on first use: a copy made by Instantiate is built without its field initializers.
		[NonSerialized] List<Delegate> listeners;

		List<Delegate> calls { get { return listeners ?? (listeners = new List<Delegate>()); } }

		public void RemoveAllListeners() { calls.Clear(); }

		internal void AddCall(Delegate call) { if (call != null) calls.Add(call); }
		internal void RemoveCall(Delegate call) { calls.RemoveAll(d => d.Equals(call)); }
		// A snapshot: listeners added or removed while the event runs take effect from the next call.
		internal Delegate[] Calls() { return calls.ToArray(); }
	}
}
