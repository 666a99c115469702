/*
 * Moves a gunner enemy that drops in, fires two cloud volleys at the player, then falls away.
 * Update moves the transform by velocity each frame, then steps mainLoop and shotLoop. The
 * coroutines only change velocity and animation tracks, never the position directly. Start
 * launches the main routine and fills the shot descriptors that ShotCloudToPlayer and ShotWhip
 * pass to shotFactory. CheckWall replaces the main routine with a steady fall and stops shotLoop
 * when the collider box overlaps the Wall layer.
 */
using System.Collections;
using UnityEngine;

public class EnemyGunner : GdMonoBehaviour 
{
	public enum Type
	{
		GoDownAndShotCloudToPlayer,
	}
	//===============================================
	[Header ("Shot")]
	[SerializeField] GameObject pfbAccShot;
	[SerializeField] AudioClip seShot;
	[SerializeField] AudioSource audioSource;
	[SerializeField] EnemyShotFactory shotFactory;
	Spine.Unity.SkeletonAnimation sklAnim;
	//===============================================
	Vector2 colSize;
	Vector2 velocity;
	EnemyShotFactory.DescWhip descWhip = new EnemyShotFactory.DescWhip();
	EnemyShotFactory.DescCloud descCloud = new EnemyShotFactory.DescCloud();
	GdCoroutine mainLoop = new GdCoroutine();
	GdCoroutine shotLoop = new GdCoroutine();
	//===============================================
	void Start()
	{
		mainLoop.Start(Loop_GoDownAndShotCloudToPlayer());
		sklAnim = GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
		var col = GetComponent<BoxCollider2D>();
		colSize = col.size;
		descWhip.pfbAccShot = pfbAccShot;
		descCloud.pfbAccShot = pfbAccShot;
		// Only the cloud descriptor is tuned; apart from the prefab, the whip descriptor keeps its
		// defaults.
		descCloud.acc = 25f;
		descCloud.maxSpd = 20f;
		descCloud.num = 5;
		descCloud.xGap = 0.3f;
	}
	//-----------------------------------------------
	void Update()
	{
		// Velocity is applied before the coroutines step, so a change they make this frame moves
		// the enemy from the next frame on.
		transform.Translate(velocity * Time.deltaTime);
		mainLoop.Update();
		shotLoop.Update();
	}
	//-----------------------------------------------
	void CheckWall()
	{
		// A cast of distance zero only tests overlap at the current position, using the collider
		// size cached in Start.
		var ray = Physics2D.BoxCast(transform.position, colSize, 0, Vector2.up, 0, LayerMask.GetMask("Wall"));
		if (ray)
		{
			mainLoop.Start(LoopFall());
			shotLoop.Stop();
		}
	}
	//-----------------------------------------------
	IEnumerator Loop_GoDownAndShotCloudToPlayer()
	{
		float g = 12f;
		sklAnim.state.SetAnimation(0, "idle", true);
		sklAnim.state.SetAnimation(1, "close", true);
		// The stopping height is picked once per run, anywhere from 1 to 1.5.
		float endY = Random.Range(1f, 1.5f);
		while (true)
		{
			// Velocity starts at zero and loses 12 per second, so at 60 fps each frame subtracts
			// 0.2.
			velocity.y -= g * Time.deltaTime;
			if (transform.position.y <= endY)
			{
				// Zeroing the whole vector also clears any horizontal drift before the enemy
				// shoots.
				velocity = Vector2.zero;
				break;
			}
			yield return null;
		}
		sklAnim.state.SetAnimation(1, "open", true);
		yield return 0.12f;
		var num = 2;
		var i = 0;
		while (i < num)
		{
			audioSource.clip = seShot;
			audioSource.Play();
			yield return ShotCloudToPlayer();
			yield return 0.2f;
			i++;
		}
		sklAnim.state.SetAnimation(0, "idle", true);
		sklAnim.state.SetAnimation(1, "close", true);
		yield return 0.8f;
		// This loop never ends, so after the volleys the enemy keeps speeding downward until
		// mainLoop is restarted with another routine.
		while (true)
		{
			velocity.y -= g * Time.deltaTime;
			yield return null;
		}
	}
	//-----------------------------------------------
	IEnumerator LoopShot()
	{
		sklAnim.state.SetAnimation(1, "open", true);
		yield return 0.5f;
		while (true)
		{
			if (Random.value > 0.5f)
				yield return ShotCloudToPlayer();
			else 
				yield return ShotWhip();
			yield return 1.2f;
		}
	}
	//-----------------------------------------------
	IEnumerator LoopFall()
	{
		sklAnim.state.SetAnimation(1, "close", true);
		float rate = 1.1f;
		// Only y is set, so x is kept. For example, a scrollSpeed of 2 gives a y velocity of -2.2.
		velocity.y = -GameParam.scrollSpeed * rate;
		while (true)
		{
			yield return null;
		}
	}
	//-----------------------------------------------
	IEnumerator ShotCloudToPlayer()
	{
		// The aim is read when each volley starts, so every volley targets the player's position
		// at that moment.
		descCloud.aim = GameManager.playerPos;
		yield return shotFactory.Cloud(descCloud);
	}
	//-----------------------------------------------
	IEnumerator ShotWhip()
	{
		yield return shotFactory.Whip(descWhip);
	}
	//===============================================
}
