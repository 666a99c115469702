// Stand-in for the Unity engine's AsyncOperation: the stand-in's operations are done at once.
namespace UnityEngine {
	public class AsyncOperation : YieldInstruction {
		public bool isDone { get { return true; } }
	}
}
