/*
 * Generates a scrolling wall of asteroid instances parented to this object and reports when it has
 * scrolled away. Create(zone) picks parameter ranges and passes them to Create(desc). Create(desc)
 * seeds the generator, places a first asteroid, then adds one asteroid per frame, each chained off
 * the previous one, until the newest center's y reaches sec × speed. StartScroll moves the whole
 * wall down at the speed Create stored, which stays 0 until Create starts. Update prunes destroyed
 * asteroids and raises ended.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Parameter ranges sampled per asteroid; the FirstRadius pair sizes only the first asteroid.
/// </summary>
public class AsteroidWallDesc
{
	//隕石の壁が動いている時間(sec)
	public float sec;

	//隕石壁のスクロール速度
	public float scrollspeed;

	public float minFirstRadius;
	public float maxFirstRadius;

	// 隕石の半径
	public float minRadius;
	public float maxRadius;

	// 隕石間のすき間
	public float minGap;
	public float maxGap;

	//トンネルのカーブ係数
	public float minSlopeDeg;
	public float maxSlopeDeg;
}

public class AsteroidWall : GdMonoBehaviour
{
	public bool ended { get; private set; }


	[Header("Seed")]
	[SerializeField]
	private int seed;
	[SerializeField]
	private bool useSpecifiedSeed;




	[SerializeField]
	private GameObject[] pfbAsteroid;

	private GdRandom rnd;

	private float wallLength;

	private List<Asteroid> listAsteroid = new List<Asteroid>();

	private float curSpd;
	private float spd;
	private Rigidbody2D rb;
	static private Predicate<Asteroid> pn;
	private void Update()
	{
		// Destroyed asteroids compare equal to null, so they are removed before the newest entry
		// is read.
		listAsteroid.RemoveAll(e => e == null);
		if(listAsteroid.Count > 0)
		{
			var lastAsteroid = listAsteroid[listAsteroid.Count-1];
			// Tests the top edge against -6, mirroring the first asteroid's bottom edge, which is
			// placed at +6.
			if(lastAsteroid.transform.position.y + lastAsteroid.radius < -6.0f)
			{
				ended = true;
			}
		}
	}

	public void StartScroll()
	{
		curSpd = spd;
		rb = gameObject.AddComponent<Rigidbody2D>();
		rb.isKinematic = true;
		rb.interpolation = RigidbodyInterpolation2D.Interpolate;
		rb.velocity = -Vector2.up * curSpd;
	}

	public IEnumerator Create(int zone)
	{
		var desc = new AsteroidWallDesc
		{
			sec = 30.0f,
			scrollspeed = GameParam.scrollSpeed * 0.85f
		};
		// Zones other than 0, 1 and 2 leave every range at 0.
		switch(zone)
		{
		case 0 :
			{
				desc.minFirstRadius = 2.0f;
				desc.maxFirstRadius = 2.0f;
				desc.minRadius = 2.0f;
				desc.maxRadius = 2.5f;
				desc.minGap = 2.0f;
				desc.maxGap = 4.0f;
				desc.minSlopeDeg = 15.0f;
				desc.maxSlopeDeg = 60.0f;

			}
			break;
		case 1 :
		case 2 :
			{
				desc.minFirstRadius = 2.0f;
				desc.maxFirstRadius = 2.5f;
				desc.minRadius = 2.0f;
				desc.maxRadius = 2.5f;
				desc.minGap = 1.5f;
				desc.maxGap = 3.0f;
				desc.minSlopeDeg = 10.0f;
				desc.maxSlopeDeg = 40.0f;
			}
			break;
		}
		yield return Create(desc);
	}

	public IEnumerator Create(AsteroidWallDesc desc)
	{
		spd = desc.scrollspeed;
		wallLength = desc.sec * desc.scrollspeed;
		InitRnd();

		Vector2 curPos = Vector2.zero;
		curPos.x = GdUtil.RndRange(rnd, 1.0f);


		var first = CreateAsteroid(rnd.Range(desc.minFirstRadius, desc.maxFirstRadius), curPos);
		curPos = first.transform.position;
		curPos.y += 6 + first.radius;
		first.transform.position = curPos;


		float curY = 0;
		var prev = first;
		while(curY < wallLength)
		{
			var next = CreateNextAsteroid(desc, prev);
			curY = next.transform.position.y;
			prev = next;
			yield return null;
		}

	}

	private Asteroid CreateNextAsteroid(AsteroidWallDesc desc, Asteroid prev)
	{
		// Heads toward the side of x = 0 opposite the previous asteroid; Mathf.Sign(0) is 1, so an
		// asteroid at x = 0 sends the next one left.
		float leftright = -Mathf.Sign(prev.transform.position.x);
		Vector2 v = CreateDir(leftright, desc.minSlopeDeg, desc.maxSlopeDeg);
		float gap = rnd.Range(desc.minGap, desc.maxGap);
		float radius = rnd.Range(desc.minRadius, desc.maxRadius);
		// Keeps the two surfaces gap apart. Example: 30° rightward, prev radius 2, gap 3, radius
		// 2.5 gives offset 7.5 × (0.866, 0.5) = (6.50, 3.75).
		v *= prev.radius + gap + radius;

		var nextPos = (Vector2)prev.transform.position + v;

		var asteroid = CreateAsteroid(radius, nextPos);

		// Count - 2 skips the new asteroid, which is already last. The newest asteroid found
		// closer than both radii plus minGap pushes the new one straight away from it to exactly
		// that distance. Example: radii 2 and 2.5, minGap 1.5, 4 apart: it moves 2 and ends 6
		// away.
		for(int i = listAsteroid.Count - 2; i >= 0; --i)
		{
			var b = listAsteroid[i];
			Vector2 diff = asteroid.transform.position - b.transform.position;
			float ds = diff.sqrMagnitude;
			if(ds <= Mathf.Pow(b.radius + asteroid.radius + desc.minGap, 2))
			{
				float d = diff.magnitude;
				float sr = asteroid.radius + b.radius;
				float overlap = sr - d;
				overlap += desc.minGap;
				diff /= d;
				Vector2 pos = asteroid.transform.position;
				pos += diff * overlap;
				asteroid.transform.position =  pos;
				break;
			}
		}
		return asteroid;
	}

	private Asteroid CreateAsteroid(float radius, Vector2 pos)
	{
		// Uses UnityEngine.Random, not the seeded generator, so a fixed seed does not fix the
		// prefab choice.
		int index = UnityEngine.Random.Range(0, pfbAsteroid.Length);
		var pfb = pfbAsteroid[index];

		var go = GdMonoBehaviour.InstantiateGameObject(pfb, pos);
		var asteroid = go.GetComponent<Asteroid>();
		// Resources/Asteroid1.prefab のスプライトの直径が 1.0 のときの計算
		asteroid.scale = radius * 2;
		asteroid.transform.SetParent(gameObject.transform);
		asteroid.scrollSpd = spd;
		listAsteroid.Add(asteroid);
		return asteroid;

	}


	/// <summary>
	/// The angle is drawn between minDeg and maxDeg.
	/// </summary>
	private Vector2 CreateDir(float leftright, float minDeg, float maxDeg)
	{
		// 左右の向きは -1.0 or 1.0
        leftright = Mathf.Sign(leftright);

		Vector2 dir = Vector2.right * leftright;
		float deg = rnd.Range(minDeg, maxDeg);
		// Negating the angle mirrors the turn, so angles within 0–90 point upward: 30° gives
		// (0.866, 0.5) rightward or (-0.866, 0.5) leftward.
		if(leftright < 0)
		{
			deg *= -1;
		}
		var q = Quaternion.AngleAxis(deg, Vector3.forward);
		dir = q * dir;
		return dir;
	}

	private void InitRnd()
	{
		if(useSpecifiedSeed)
		{
			// 指定の seed で生成する
			rnd = new GdRandom(seed);
			return;
		}

		rnd = new GdRandom();
		seed = rnd.seed;
	}
}
