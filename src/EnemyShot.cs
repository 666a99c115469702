/*
 * Pooled enemy bullet that moves in world space at a velocity set by its spawner, and returns to
 * the pool when destroyed or killed.
 */
using UnityEngine;

public class EnemyShot : GdPoolObject
{
	[SerializeField] private Transform	white;

	public Vector2	velocity{ get; set; }

	public void Destroy()
	{
		FinishPoolObj();
	}
	void OnDead()
	{
		FinishPoolObj();
	}

	/// <summary>
	/// Unity calls Start once per component, so the death handler and the random look are set up
	/// only on the first activation.
	/// </summary>
	void Start()
	{
		EnemyBody body = GetComponent<EnemyBody>();
		body.eventOnDead += OnDead;

		transform.rotation = Quaternion.Euler( 0, 0, 360f*Random.value );
		if( white != null ){
			float size = Random.Range( 0.4f, 1f );
			white.localScale = Vector2.one * size;
		}
	}
	void Update()
	{
		transform.Translate( velocity * Time.deltaTime, Space.World );
	}
}
