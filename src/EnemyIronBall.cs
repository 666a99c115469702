/*
 * Falls straight down at a speed that grows with gravity but never goes above initSpd. The first
 * missile hit after Start switches it to the after-hit speed and gravity, enlarges its collider
 * and plays the mutate animations.
 */
using UnityEngine;

public class EnemyIronBall : GdMonoBehaviour
{
	[SerializeField] private float	initSpd;
	[SerializeField] private float	spdAfterHit;
	[SerializeField] private float	g;
	[SerializeField] private float	gAfterHit;
	[SerializeField] private Animator	animShield;

	Vector2 velocity{
		get{ return dir * spd; }
	}
	Vector2 dir;
	float spd;
	bool hit;

	Spine.Unity.SkeletonAnimation sklAnim;

	readonly float colBefore = 0.5f;
	readonly float colAfter  = 0.8f;
	BoxCollider2D col;

	public void SetDir( Vector2 dir ){
		this.dir = dir;
		this.dir.Normalize();
	}

	void OnHitMissile( Vector2 pos, DamageGiver giver )
	{
		// Hits that arrive before Start has found the skeleton are ignored, and any hit after the
		// first has no effect.
		if( hit == false ){
			if( sklAnim != null ){
				spd = spdAfterHit;
				hit = true;
				col.size = new Vector2( colAfter, colAfter );
				sklAnim.state.SetAnimation( 0, "mutate", false );
				animShield.Play( "Enemy06Sield_mutate" );
			}
		}
	}

	void Awake()
	{
		col = GetComponent< BoxCollider2D >();
		col.size = new Vector2( colBefore, colBefore );

		dir = -Vector2.up;

		if( GameManager.difficulty == Difficulty.Normal ){
			// Normal difficulty starts at half speed, and Update also doubles gravity when
			// GameManager.isNormal is true.
			spd = initSpd * 0.5f;
		}else{
			spd = initSpd;
		}
		
		animShield.Play( "Enemy06Sield_normal" );

		MissileHitable hitable = GetComponent<MissileHitable>();
		hitable.eventOnHit += OnHitMissile;
	}

	void Start()
	{
		sklAnim = GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
		sklAnim.AnimationName = "normal_idle";
	}
	void Update()
	{
		transform.Translate( velocity * Time.deltaTime );
		float _g = hit ? gAfterHit : g;
		if( GameManager.isNormal ){
			_g *= 2f;
		}
		spd += _g * Time.deltaTime;
		// After a hit, spd starts again from spdAfterHit and is still capped at initSpd.
		spd = Mathf.Min( spd, initSpd );
	}
}
