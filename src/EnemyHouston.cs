/*
 * Drives a diving enemy. MainLoop runs through a GdCoroutine that Update steps each frame. It
 * first lets the enemy fall under gravity to a random height between 3 and 4. It then starts
 * AnimLoop and, for 1.1 seconds, re-aims the velocity at the player every frame with a growing
 * speed. AnimLoop plays the blade sound and a one-shot animation, then a looping spin whose sound
 * pitch and playback speed ramp up.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class EnemyHouston : GdMonoBehaviour
{
	[SerializeField] private float gravity;
	[SerializeField] private AudioClip seBlade;
	[SerializeField] private AudioClip seRound;
	private AudioSource	 audioSource;
	private Spine.Unity.SkeletonAnimation sklAnim;
	private Renderer rend;

	GdCoroutine mainLoop = new GdCoroutine();
	GdCoroutine animLoop = new GdCoroutine();

	Vector2 velocity = Vector2.zero;
	public Vector2 curVelocity{
		get{ return velocity; } set{ velocity = value; }
	}
	float spd ;

	void Awake()
	{
		mainLoop.Start( MainLoop() );
		audioSource = GetComponent<AudioSource> ();
	}
	void Start()
	{
		rend = GetComponentInChildren<Renderer> ();
		sklAnim = GetComponentInChildren<Spine.Unity.SkeletonAnimation> ();
		sklAnim.state.SetAnimation (0, "idle", true);
	}
	void Update()
	{
		// Moves in local space. After the homing phase ends the last velocity is kept, so the
		// enemy carries on in a straight line.
		transform.Translate( velocity * Time.deltaTime );

		mainLoop.Update();
		animLoop.Update();
	}
	IEnumerator MainLoop()
	{
		// 落下
		float endY = Random.Range( 3f, 4f );
		while( true ){
			velocity.y -= gravity * Time.deltaTime;

			yield return null;

			if (velocity.y > 0f)
			{
			}
			else
			{
				// rend is assigned in Start, and MainLoop only reads it after its first yield.
				rend.sortingOrder = 100;
			}
			if( transform.position.y <= endY ){
				velocity = Vector2.zero;
				break;
			}
		}
		animLoop.Start( AnimLoop() );
		velocity = -Vector2.up;
		float g = gravity * 0.8f;
		float sec = 1.1f;
		while( sec > 0f ){
			sec -= Time.deltaTime;
			Vector2 dif = GameManager.playerPos - (Vector2)transform.position;
			velocity = dif;
			velocity.Normalize();
			// spd is never reset, so with a gravity of 10 it reaches about 8.8 after the 1.1
			// seconds (0.8 × 10 × 1.1).
			spd += g * Time.deltaTime;
			velocity *= spd;
			yield return null;
		}
	}
	IEnumerator AnimLoop()
	{
		audioSource.clip = seBlade;
		audioSource.volume = 0.5f;
		audioSource.pitch = 2f;
		audioSource.loop = false;
		audioSource.Play();
		sklAnim.state.SetAnimation( 0, "fall_01", false );
		while( sklAnim.state.GetCurrent(0)!=null ){
			yield return null;
		}

		audioSource.clip = seRound;
		audioSource.Play();
		audioSource.loop = true;
		audioSource.pitch = 0f;
		audioSource.volume = 2f;
		sklAnim.state.SetAnimation( 0, "fall_02", true );
		sklAnim.timeScale = 0f;
		while( sklAnim.timeScale < 2f ){
			audioSource.pitch += 1.5f * Time.deltaTime;
			sklAnim.timeScale += 2f * Time.deltaTime;
			sklAnim.timeScale = Mathf.Min( sklAnim.timeScale, 1f );
			yield return null;
		}
	}
}
