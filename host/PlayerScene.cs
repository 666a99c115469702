using UnityEngine;

/// <summary>
/// The main scene's player: the ship with its components and children, and the prefabs it makes.
/// </summary>
public static class PlayerScene {
	public static void Build(MainFlow flow, GameObject mgrGame) {
	}
}
