// Stand-in for the Unity engine's EventTrigger: a list of UI events, each with the callbacks to call.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems {
	public class EventTrigger : MonoBehaviour {
		[Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData> { }

		[Serializable]
		public class Entry {
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		List<Entry> entries = new List<Entry>();

		public List<Entry> triggers {
			get { return entries ?? (entries = new List<Entry>()); }
			set { entries = value; }
		}

		// Calls the callbacks of every entry for that event; false if there is none.
		internal bool Execute(EventTriggerType id, BaseEventData data) {
			bool any = false;
			foreach (Entry e in triggers.ToArray()) {
				if (e == null || e.eventID != id || e.callback == null) continue;
				any = true;
				e.callback.Invoke(data);
			}
			return any;
		}
	}
}
