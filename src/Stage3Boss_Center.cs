/*
 * Drives the center part of the stage 3 boss. After StartAttacking, it loops forever, pausing a
 * random 2 to 3 between attacks. Each attack is either a burst of ten aimed shots or, with a
 * chance that rises after every burst, a flashing big shot of three 20-bullet volleys. Bullets
 * come from EnemyManager's pool and are aimed at the player position.
 */
using UnityEngine;
using System;
using System.Collections;

public class Stage3Boss_Center : GdMonoBehaviour {

	[SerializeField, Header("pfb")]
	GameObject	pfbShot;
	[SerializeField, Space(10f)]
	float		shotRagX;
	[Space(10f), SerializeField]
	GameObject	cannon;
	[SerializeField]
	GameObject	blade;
	[Space(10f), SerializeField]
	AudioClip	seShot;

	IEnumerator	nextLoop;
	GdCoroutine	mainLoop = new GdCoroutine();
	SpriteRenderer sprRend;

	public void StartAttacking() {
		// The loop is only queued here. Update starts it after stepping the current loop.
		nextLoop = MainLoop();
	}

	void Start() {
		sprRend = GetComponentInChildren<SpriteRenderer>();
	}

	void Update() {
		mainLoop.Update( );
		if ( nextLoop != null ) {
			mainLoop.Start( nextLoop );
			nextLoop = null;
		}
	}

	IEnumerator MainLoop() {
		float	shotProb = 0f;
		while ( true ) {
			yield return UnityEngine.Random.Range( 2f, 3f );
			// shotProb begins at 0 and Random.value is never below 0, so the first attack is
			// always Shot. After five normal shots shotProb is 0.45, which gives the next attack a
			// 45 percent chance of being BigShot.
			if ( shotProb > UnityEngine.Random.value ) {
				shotProb = 0f;
				yield return BigShot();
			} else {
				shotProb += 0.09f;
				yield return Shot();
			}
		}
	}

	IEnumerator	Shot() {
		// The aim is fixed when the burst begins. Each of the ten bullets then gets its own ±0.5
		// horizontal jitter before it is normalized to speed 9.
		Vector2 shotDir = GameManager.playerPos - (Vector2)transform.position;
		for ( int i = 0 ; i < 10 ; i++ ) {
			Vector2 dir = shotDir;
			float rag = 0.5f;
			dir.x +=  UnityEngine.Random.Range( -rag, rag );
			float spd = 9f;
			dir.Normalize();
			dir *= spd;

			GameObject		go = EnemyManager.InstantiateEnemyWithPool( pfbShot, transform.position );
			EnemyShot shot = go.GetComponent<EnemyShot>();
			shot.velocity = dir;
			yield return 0.02f;
		}
	}

	IEnumerator	BigShot() {
		Color defColor = sprRend.color;
		// Flashes the sprite white twice before the volleys, then restores its original colour.
		for ( int i = 0 ; i < 2 ; i++ ) {
			sprRend.color = Color.white;
			yield return 0.08f;
			sprRend.color = defColor;
			yield return 0.08f;
		}
		SoundPlayer.Play( seShot, 1f );
		for ( int shot = 0 ; shot < 3 ; shot++ ) {
			int max = 20;
			for ( int bullet = 0 ; bullet < max ; bullet++ ) {
				GameObject		go = EnemyManager.InstantiateEnemyWithPool( pfbShot, transform.position );
				EnemyShot	s = go.GetComponent<EnemyShot>();
				// Aim is recomputed for every bullet, with ±shotRagX horizontal jitter. Speed is
				// 11 scaled by 0.9 to 1.1, which gives 9.9 to 12.1.
				Vector2		v = GameManager.playerPos - (Vector2)transform.position;
				v.x += UnityEngine.Random.Range( -shotRagX, shotRagX );

				float spd = 11f;
				v.Normalize();
				v *= spd * UnityEngine.Random.Range( 0.9f, 1.1f );
				s.velocity = v;
			}
			yield return 0.4f;
		}
	}

}
