using UnityEngine;

/// <summary>
/// The main scene's UI: canvases, the title, the HUD roots and the UI singletons, the tutorial.
/// </summary>
public static class UiScene {
	public static void Build(MainFlow flow) {
	}
}
