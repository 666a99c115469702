// Stand-in for the Unity engine's UI Button: calls its onClick listeners when clicked.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI {
	public class Button : Selectable {
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		ButtonClickedEvent clicked = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return clicked; } set { clicked = value; } }

		// A click (the EventSystem sends it to active buttons): only an interactable one answers it.
		internal bool Press() {
			if (!interactable) return false;
			clicked.Invoke();
			return true;
		}
	}
}
