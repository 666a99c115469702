// Stand-in for the Unity engine's LogType.
namespace UnityEngine {
	public enum LogType { Error, Assert, Warning, Log, Exception }
}
