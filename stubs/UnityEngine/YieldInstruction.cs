// Stand-in for the Unity engine's YieldInstruction.
namespace UnityEngine {
	public class YieldInstruction { }
}
