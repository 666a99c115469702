// Stand-in for the Unity engine's UnityAction: a callback with no argument.
namespace UnityEngine.Events {
	public delegate void UnityAction();
}
