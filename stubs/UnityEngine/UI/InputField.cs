// Stand-in for the Unity engine's UI InputField: a text the user can edit.
namespace UnityEngine.UI {
	public class InputField : Selectable {
		string typed = "";

		public string text { get { return typed; } set { typed = value ?? ""; } }
	}
}
