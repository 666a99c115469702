using UnityEngine;

/// <summary>
/// The main scene's stages: ZoneHolder with each stage's zone driver and what it spawns, the
/// background, the scroll and the enemy managers.
/// </summary>
public static class StageScene {
	public static void Build(MainFlow flow, GameObject mgrGame) {
	}
}
