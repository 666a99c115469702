// Stand-in for the Unity engine's EventSystem: the scene's UI input. The engine's input module is not
// rebuilt: the start taps UI objects by name with Click and PointerDown, apart from the touches it gives.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems {
	public class EventSystem : UIBehaviour {
		static readonly List<EventSystem> systems = new List<EventSystem>();

		// The first enabled EventSystem; null when the scene has none.
		public static EventSystem current {
			get { return systems.Count > 0 ? systems[0] : null; }
			set { if (value != null && systems.Remove(value)) systems.Insert(0, value); }
		}

		void OnEnable() { systems.Add(this); }
		void OnDisable() { systems.Remove(this); }

		// Whether the pointer (the mouse, or the touch with that finger id) is over a UI object: the start's
		// touches never are, as it taps UI objects apart.
		public bool IsPointerOverGameObject() { return IsPointerOverGameObject(-1); }
		public bool IsPointerOverGameObject(int pointerId) { return false; }

		#region Input from the start
		// A tap on target: a pointer-down, a pointer-up and a click, as a finger gives. A Button or Toggle that is
		// active, enabled and interactable is pressed. Returns whether anything answered (a press or an
		// EventTrigger entry). As in the engine, nothing happens without an enabled EventSystem.
		public static bool Click(GameObject target) { return Click(target, Vector2.zero); }
		public static bool Click(GameObject target, Vector2 screenPos) {
			bool done = Send(target, EventTriggerType.PointerDown, screenPos);
			done |= Send(target, EventTriggerType.PointerUp, screenPos);
			return Send(target, EventTriggerType.PointerClick, screenPos) | done;
		}

		// A pointer-down alone: raises the PointerDown entries of an active EventTrigger on target.
		public static bool PointerDown(GameObject target, Vector2 screenPos) {
			return Send(target, EventTriggerType.PointerDown, screenPos);
		}

		// As the engine's input module: the event goes to the first object, from target up its parents, that
		// has an active handler for it, and to every handler on that object.
		static bool Send(GameObject target, EventTriggerType type, Vector2 pos) {
			EventSystem es = current;
			if (es == null || target == null || !target.activeInHierarchy) return false;
			PointerEventData data = new PointerEventData(es) { position = pos };
			bool click = type == EventTriggerType.PointerClick;
			for (Transform t = target.transform; t != null; t = t.parent) {
				bool found = false, done = false;
				foreach (Behaviour b in t.gameObject.GetComponents<Behaviour>()) {
					if (!b.isActiveAndEnabled) continue;
					try {
						if (b is EventTrigger et) { found = true; done |= et.Execute(type, data); }
						else if (b is Button bt && click) { found = true; done |= bt.Press(); }
						else if (b is Toggle tg && click) { found = true; done |= tg.Press(); }
						else if (b is Selectable && !click) found = true;
					} catch (Exception e) {
						found = true;
						Debug.LogException(e);
					}
				}
				if (found) return done;
			}
			return false;
		}
		#endregion
	}
}
