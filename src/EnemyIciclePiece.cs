/*
 * Falling fragment that stores its velocity as a unit direction and a speed, and adds gravity each
 * frame up to a fall-speed limit.
 */
using UnityEngine;

public class EnemyIciclePiece : GdMonoBehaviour
{
	[SerializeField] private float g;
	[SerializeField] private Vector2 initSpd;
	[SerializeField] private float limitYspd;

	Vector2 dir;
	public Vector2 velocity{
		get{ return dir * spd; }
		set{
			spd = value.magnitude;
			// Assigning a zero vector keeps the previous direction and only sets the speed to
			// zero.
			if( !GdUtil.IsZero( spd ) ){
				dir = value / spd;
			}
		}
	}
	float spd;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector2 v = velocity;
		v.y -= g * Time.deltaTime;
		v.y = Mathf.Max( v.y, -limitYspd );
		velocity = v;
		transform.Translate(velocity*Time.deltaTime,Space.World);
	}
}
