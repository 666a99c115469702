using UnityEngine;

/// <summary>
/// Values shared by every enemy.
/// </summary>
public static class EnemyDefault {
	/// <summary>
	/// Base EXP of a kill; EnemyBody adds its own extra on top.
	/// </summary>
	public static int exp { get { return 1; } }

	/// <summary>
	/// The enemy layers. Default (where dead bodies are moved) and Wall are left out; callers add
	/// Wall themselves where they want it.
	/// </summary>
	public static int enemyLayerMask { get { return LayerMask.GetMask("Enemy", "EnemyShot"); } }
}
