// Stand-in for the Unity engine's UI Text: a string shown on the canvas.
namespace UnityEngine.UI {
	public class Text : Graphic {
		string shown = "";
		int size = 14;

		public virtual string text { get { return shown; } set { shown = value ?? ""; } }
		public int fontSize { get { return size; } set { size = value; } }
	}
}
