/*
 * Falls with gravity from a starting downward speed, and destroys itself once it drops below
 * -deadY.
 */
using UnityEngine;

public class EnemyMeteor : GdMonoBehaviour
{
	[SerializeField]	float spd;
	[SerializeField]	float deadY;
	[SerializeField]	float g;

	Vector2 velocity;

	/// <summary>
	/// Replaces the whole velocity, discarding any speed already gained from gravity. Awake sets a
	/// rate of 1, so a later call overrides it.
	/// </summary>
	public void SetSpeedRate( float rate ){
		velocity = Vector2.up*-spd*rate;
	}

	void Awake()
	{
		SetSpeedRate (1f);
	}
	void Update()
	{
		velocity.y -= g * Time.deltaTime;
		transform.Translate( velocity * Time.deltaTime, Space.World );

		if( transform.position.y <=-deadY ){
			Destroy( gameObject );
		}
	}
}
