/*
 * An asteroid that reacts to a laser by disabling its polygon collider, darkening its sprite to
 * black while small explosions pop up around it, and then fading the sprite out. Hit starts this
 * sequence on the loopFalling GdCoroutine, which Update steps each frame. The explosion loop is a
 * second GdCoroutine that the sequence steps by hand and stops once the red channel reaches zero.
 * IsCross is a circle overlap test that uses half the x scale as the radius.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//隕石
public class Asteroid : GdMonoBehaviour,AsteroidLaserReceive {
	public float scrollSpd { get; set; }

	public void Hit() {
		loopFalling.Start(LoopFalling());
	}

	public float scale {
		get {
			return transform.localScale.x;
		}
		set {
			transform.localScale = Vector2.one * value;
		}
	}

	public float radius {
		get {
			// Half the x scale, so a scale of 2 gives a radius of 1.
			return scale * 0.5f;
		}
	}

	//当たっているかの判定
	//(2Dで完結し処理が容易なため独自実装）
	public bool IsCross(Asteroid other) {
		Vector2 val = transform.position - other.transform.position;
		float distSq = val.sqrMagnitude;
		// Compares squared values, so no square root is needed; radii 0.5 and 1 overlap when the
		// centers are at most 1.5 apart (2.25 squared).
		return distSq <= Mathf.Pow(radius + other.radius, 2f);
	}
	
	void Update() {
		loopFalling.Update();
	}

	IEnumerator LoopFalling() {
		var spr = GetComponentInChildren<SpriteRenderer>();
		var collider = GetComponent<PolygonCollider2D>();
		collider.enabled = false;
		Color color = spr.color;
		//赤くなって消える
		float aSpd = 1f;
		GdCoroutine loopExp = new GdCoroutine();
		loopExp.Start(LoopExplosion());
		// Red drops 1 per second and g and b copy it, so a sprite with red 1 turns black in about
		// a second; alpha then drops 3 per second, about a third of a second.
		while (color.r > 0f) {
			loopExp.Update();
			color.r -= aSpd * Time.deltaTime;
			color.r = Mathf.Max(color.r, 0f);
			color.g = color.r;
			color.b = color.r;
			spr.color = color;
			yield return null;
		}
		loopExp.Stop();
		while (color.a>0f) {
			color.a -= 3*Time.deltaTime;
			color.a = Mathf.Max(color.a, 0f);
			spr.color = color;
			yield return null;
		}
	}

	IEnumerator LoopExplosion() {
		while (true) {
			Vector2 pos = new Vector2(
				Random.Range(-explosionRad, explosionRad) * transform.localScale.x + transform.position.x,
				Random.Range(-explosionRad, explosionRad) * transform.localScale.y + transform.position.y);
			//爆発
			GameObject go = ExplosionManager.Create(pos, 1f, ExplosionManager.Size.Mid, 0.05f, false);
			var move = go.GetComponent<ScrollMove>();
			// Each spawned explosion scrolls at this asteroid's speed.
			move.spd = scrollSpd;
			yield return Random.Range(0.1f, 0.2f);
		}
	}

	[SerializeField] GameObject pfbMeteor;

	[SerializeField] float explosionRad;//爆発との位置ずれ量

	GdCoroutine loopFalling = new GdCoroutine();
}
