/*
 * Counts a scale value up toward aimScale at scaleSpd per second and runs a hit check every frame,
 * then destroys itself once the target is reached. Start launches the coroutine that Update
 * advances through GdCoroutine. HitCheck keeps the instance ids of colliders it has already
 * damaged, so an enemy still overlapping on later frames takes damage only once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerShockWave : GdMonoBehaviour {
	
	[SerializeField]
	private float		aimScale = 0f;
	[SerializeField]
	private float		scaleSpd = 0f;
	[SerializeField]
	private AudioClip	se = null;
	private float		curScale = 0f;
	private GdCoroutine mainLoop = new GdCoroutine();
	private List<int>	listInstanceId = new List<int>();

	// Use this for initialization
	void Start () {
		mainLoop.Start(MainLoop());
		transform.Rotate(Vector3.forward*360f*Random.value);
		SoundPlayer.Play(se, .4f);
	}
	
	// Update is called once per frame
	void Update () {
		mainLoop.Update();
	}

	IEnumerator MainLoop() {
		curScale = 0f;
		while( true ) {
			yield return null;

			curScale += scaleSpd*Time.deltaTime;
			// The clamp makes the last step land exactly on aimScale so the >= test below ends the
			// loop; e.g. aimScale 4 and scaleSpd 10 stop after about 0.4 s of frames.
			curScale = Mathf.Min(curScale, aimScale);

			HitCheck();

			if( curScale >= aimScale ) {
				break;
			}
		}

		Destroy(gameObject);
	}

	void HitCheck() {
		RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, aimScale*0.5f, Vector2.up, 0f, EnemyDefault.enemyLayerMask);
		foreach( RaycastHit2D hit in hits ) {
			int instanceId = hit.collider.GetInstanceID();
			if( listInstanceId.Contains(instanceId) ) {
				continue;
			}
			listInstanceId.Add(instanceId);

			EnemyManager.HitResult	hitResult;
			EnemyManager.DamageEnemy(hit.collider.gameObject, hit.point, 1, out hitResult, false);
		}
	}
}
