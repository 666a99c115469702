// Stand-in for the Unity engine's Scene.
namespace UnityEngine.SceneManagement {
	public struct Scene {
		public Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
		public string name { get; }
		public int buildIndex { get; }
	}
}
