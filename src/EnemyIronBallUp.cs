/*
 * Rises at 20 units per second in local space, on the Default layer.
 */
using UnityEngine;

public class EnemyIronBallUp : GdMonoBehaviour
{
	void Start()
	{
		gameObject.layer = LayerMask.NameToLayer("Default");
	}
	void Update()
	{
		transform.Translate( Vector2.up * 20f * Time.deltaTime );
	}
}
