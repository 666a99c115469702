// Stand-in for the Unity engine's SceneManager: a scene is built in code by a builder that the start
// registers under the scene's name; a load destroys every scene object and builds the scene again.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static string active = "";
		static string pending;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static void RegisterScene(string name, Action build) { builders[name] = build; }

		public static Scene GetActiveScene() { return new Scene(active); }

		// As in the engine, the load takes place at the end of the frame; outside a frame, at once.
		public static void LoadScene(string sceneName) {
			if (!builders.ContainsKey(sceneName)) throw new ArgumentException("Scene '" + sceneName + "' is not registered.");
			pending = sceneName;
			if (!EngineLoop.inFrame) LoadPending();
		}

		internal static void LoadPending() {
			if (pending == null) return;
			string name = pending;
			pending = null;
			EngineLoop.ClearScene();
			active = name;
			EngineLoop.Load(builders[name]);
			sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
		}
	}
}
