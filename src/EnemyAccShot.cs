using UnityEngine;

/// <summary>
/// Pooled enemy shot that flies along dir, its speed rising by acc per second up to maxSpd.
/// </summary>
public class EnemyAccShot : EnemyShot
{
	public Vector2	dir;
	public float	spd;
	public float	maxSpd;
	public float	acc;

	void Update()
	{
		spd = Mathf.Min( spd + acc * Time.deltaTime, maxSpd );
		transform.Translate( dir * spd * Time.deltaTime, Space.World );
	}
}
