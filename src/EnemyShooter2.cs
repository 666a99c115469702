/*
 * An enemy that drops under gravity to a random stopping height, opens, fires a burst of ten aimed
 * shots, closes, and then speeds downward until it matches the scroll speed. Loop drives this
 * sequence through a GdCoroutine that Update steps. Track 1 of the skeleton layers the open and
 * close states over the idle animation.
 */
using UnityEngine;
using System.Collections;

public class EnemyShooter2 : GdMonoBehaviour
{
	[SerializeField] private GameObject		pfbShot;
	[SerializeField] private float	shotSpd;
	[SerializeField] private AudioClip	seShot;

	public bool	bossMode{ get; set; }

	Spine.Unity.SkeletonAnimation sklAnim;
	Vector2 velocity;
	Vector2 shotDir;

	GdCoroutine corLoop = new GdCoroutine();

	void Awake()
	{
		sklAnim = GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
	}
	void Start()
	{
		corLoop.Start(Loop());
	}
	void Update()
	{
		transform.Translate( velocity * Time.deltaTime );
		corLoop.Update();
	}

	IEnumerator Loop()
	{
		sklAnim.state.SetAnimation( 0, "idle", true );
		sklAnim.state.SetAnimation( 1, "close", true );
		float endY = 0f;
		if( bossMode ){
			endY = Random.Range( 1f,1.8f );
		}else{
			endY = Random.Range( 2f,4f );
		}
		while (true) {
			velocity.y -= 10f * Time.deltaTime;
			velocity.x *= 0.99f;
			yield return null;
			// Stops only when it is low enough and no longer rising, so an upward starting
			// velocity can arc up first.
			if( transform.position.y <= endY && velocity.y <= 0f ){
				velocity = Vector2.zero;
				break;
			}
		}
		sklAnim.state.SetAnimation( 1, "open", true );
		// Aimed only once, so every shot in the burst targets where the player was when the enemy
		// opened.
		shotDir = GameManager.playerPos -(Vector2) transform.position;
		int maxShotNum = 10;
		int shotNum = 0;
		while( true ){
			SoundPlayer.Play( seShot, 1f );
			ShotToPlayer();
			shotNum ++;
			if( shotNum >= maxShotNum ){
				break;
			}
			yield return 0.02f;
		}
		sklAnim.state.SetAnimation( 1, "close", true );
		while (true) {
			velocity.y -= 10f * Time.deltaTime;
			if( velocity.y <= -GameParam.scrollSpeed ){
				velocity.y = -GameParam.scrollSpeed;
				break;
			}
			yield return null;
		}
	}

	void ShotToPlayer()
	{
		Vector2 dir = shotDir;
		// shotDir is not normalized, so the same ±0.5 jitter spreads the shots wider for a nearby
		// player than for a distant one.
		dir.x += Random.Range(-0.5f,0.5f);
		dir.Normalize();
		dir *= shotSpd;
		Vector2 pos = transform.position;
		pos.y -= 0.4f;
		GameObject obj = EnemyManager.InstantiateEnemyWithPool( pfbShot, pos );
		EnemyShot shot = obj.GetComponent<EnemyShot>();
		shot.velocity = dir;
	}
}
