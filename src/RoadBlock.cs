/*
 * Describes one segment of road bounded by a left and a right wall. On prefabs, CalcProperties
 * reads the two edge colliders to measure widths, centers, slope, inner wall extremes and length.
 * Create then builds a runtime block whose walls follow the prefab's edges made wavy and copies
 * those measurements across, and Connect places it on the end of the previous block. At runtime
 * each block switches its walls on only while it overlaps the band y ∈ [-7, 7].
 */
using UnityEngine;
using System.Collections.Generic;

public class RoadBlock : GdMonoBehaviour {
	public float widthBegin{ get; private set; }
	public float widthEnd{ get; private set; }
	public float centerBegin{ get; private set; }
	public float centerEnd{ get; private set; }
	public float slopeX{ get; private set; }
	public float length{ get; private set; }
	public float leftMax{ get; private set; }
	public float rightMin{ get; private set; }

	public bool canSpawn{ get { return !_forbiddenSpawn; } }
	public bool flip{ get { return _flip; } }
	public bool useOnlyOnce{ get { return _useOnlyOnce; } }


	[SerializeField]
	private bool _forbiddenSpawn;

	[SerializeField]
	private bool _flip;

	[SerializeField]
	private bool _useOnlyOnce;


	RoadBlockWall wallL;
	RoadBlockWall wallR;

	bool hasAlreadyCalcProperties;

	Transform ct;
	/// <summary>
	/// World-space x of the block's end center; Road.FilterByLimitCenter offsets candidates from
	/// it.
	/// </summary>
	public float curCenterEnd {
		get { return ct.position.x + centerEnd; }
	}

	void Awake() {
		ct = transform;
	}

	// The walls' meshes go with the block; a prefab has no walls.
	void OnDestroy() {
		if(wallL != null) {
			wallL.Destroy();
			wallR.Destroy();
		}
	}

	void FixedUpdate() {
		if(wallL == null || wallR == null) {
			return;
		}

		float down = ct.position.y;
		float end = down + length;
		const float monitorMax = 7f;
		// On when the bottom or top lies in [-7, 7] or the block spans the whole band; a block at
		// y = -10 with length 30 reaches 20 and so stays on.
		bool on = 
			(-monitorMax <= down && down <= monitorMax)
			|| (-monitorMax <= end && end <= monitorMax)
			|| (down <= -monitorMax && monitorMax <= end);

		wallL.SetActive(on);
		wallR.SetActive(on);
	}

	/// <summary>
	/// The prefab must already have been through CalcProperties, since CopyProperties copies its
	/// measurements and the new block has no edge colliders of its own to measure.
	/// </summary>
	public static RoadBlock Create(GameObject orgPfb, GdRandom rnd, float waveInterval, float waveAmp) {
		var go = new GameObject(orgPfb.name);
		var rtn = go.AddComponent<RoadBlock>();
		var b = orgPfb.GetComponent<RoadBlock>();

		var edges = b.GetComponents<EdgeCollider2D>();
		EdgeCollider2D edgeL;
		EdgeCollider2D edgeR;
		GetEdges(edges, out edgeL, out edgeR);

		var pointsL = ModifyToWavy(edgeL.points, RoadBlockWall.Side.L, rnd, waveInterval, waveAmp);
		var pointsR = ModifyToWavy(edgeR.points, RoadBlockWall.Side.R, rnd, waveInterval, waveAmp);

		rtn.wallL = new RoadBlockWall(orgPfb.name + "_L");
		rtn.wallL.Create(RoadBlockWall.Side.L, pointsL);
		rtn.wallL.SetParent(go.transform);

		rtn.wallR = new RoadBlockWall(orgPfb.name + "_R");
		rtn.wallR.Create(RoadBlockWall.Side.R, pointsR);
		rtn.wallR.SetParent(go.transform);


		CopyProperties(rtn, b);

		return rtn;
	}

	/// <summary>
	/// With a positive interval, each segment gets extra points about every 0.8 to 1.0 intervals
	/// along it, each pushed outward (left for L, right for R) by up to waveAmp, while the end
	/// points stay exact. A segment of length 10 with interval 3 gets three extra points, as
	/// diffLen falls 7, 4, 1, -2.
	/// </summary>
	private static Vector2[] ModifyToWavy(Vector2[] points, RoadBlockWall.Side side, GdRandom rnd, float waveInterval, float waveAmp) {
		if(waveInterval <= 0f) {
			var dup = new Vector2[points.Length];
			points.CopyTo(dup, 0);
			return dup;
		}

		List<Vector2> rtn = new List<Vector2>();

		for(int i = 0; i < points.Length - 1; ++i) {
			rtn.Add(points[i]);

			var diff = points[i+1] - points[i];
			var diffLen = diff.magnitude;
			diff /= diffLen;

			var p = points[i];
			diffLen -= waveInterval;
			while(diffLen > 0) {
				diffLen -= waveInterval;

				p += diff * (waveInterval * UnityEngine.Random.Range(0.8f, 1.0f));

				var pp = p;
				pp.x += waveAmp * UnityEngine.Random.Range(0f, 1f) * (side == RoadBlockWall.Side.L ? -1f : 1f);

				rtn.Add(pp);
			}

		}

		rtn.Add(points[points.Length - 1]);

		return rtn.ToArray();
	}

	/// <summary>
	/// Needs at least two edge colliders and takes the one whose first point has the smaller x as
	/// the left wall, which also keeps the sides of mirrored blocks correct.
	/// </summary>
	private static void GetEdges(EdgeCollider2D[] edges, out EdgeCollider2D edgeL, out EdgeCollider2D edgeR) {
		if(edges[0].points[0].x < edges[1].points[0].x) {
			edgeL = edges[0];
			edgeR = edges[1];
		}
		else {
			edgeL = edges[1];
			edgeR = edges[0];
		}
	}

	/// <summary>
	/// Mirrors every edge point in x; the measurements are not copied, so Road runs CalcProperties
	/// on the result.
	/// </summary>
	public GameObject CreateFlipped() {
		var go = new GameObject();
		go.name = this.name + "_FLIPPED";

		var rtn = go.AddComponent<RoadBlock>();
		rtn._forbiddenSpawn = _forbiddenSpawn;
		rtn._useOnlyOnce = _useOnlyOnce;

		var edges = this.GetComponents<EdgeCollider2D>();
		foreach(EdgeCollider2D e in edges) {
			var points = new Vector2[e.points.Length];

			for(int i = 0; i < e.points.Length; ++i) {
				points[i] = e.points[i];
				points[i].x *= -1f;
			}

			var edgeC = go.AddComponent<EdgeCollider2D>();
			edgeC.points = points;
		}

		return go;
	}

	public static void CalcProperties(GameObject[] pfbs) {
		int len = pfbs.Length;
		for(int i = 0; i < len; ++i) {
			RoadBlock.CalcProperties(pfbs[i]);
		}
	}

	public static void CalcProperties(GameObject pfb) {
		var rb = pfb.GetComponent<RoadBlock>();
		rb.CalcProperties();
	}

	/// <summary>
	/// Snaps the first point of each wall to y = 0 and the last to the shorter wall height, then
	/// writes the points back. A missing wall counts as a vertical line at ±backsideLimitX as tall
	/// as the other. Example: left (-3,0)→(-2,12) and right (3,0)→(4,10) give widths 6 and 6,
	/// centers 0 and 1, slopeX 1, leftMax -2, rightMin 3 and length 10.
	/// </summary>
	public void CalcProperties() {
		hasAlreadyCalcProperties = true;

		var edges = GetComponents<EdgeCollider2D>();

		EdgeCollider2D edgeL;
		EdgeCollider2D edgeR;
		GetEdges(edges, out edgeL, out edgeR);

		Vector2[] pointsL = edgeL == null ? null : edgeL.points;
		Vector2[] pointsR = edgeR == null ? null : edgeR.points;

		if(pointsL != null) {
			pointsL[0].y = 0f;
		}
		if(pointsR != null) {
			pointsR[0].y = 0f;
		}

		var lb = pointsL == null ? new Vector2(-RoadBlockWall.backsideLimitX, 0f) : pointsL[0];
		var rb = pointsR == null ? new Vector2( RoadBlockWall.backsideLimitX, 0f) : pointsR[0];
		var ll = pointsL == null ? 0f : pointsL[pointsL.Length - 1].y - pointsL[0].y;
		var rl = pointsR == null ? 0f : pointsR[pointsR.Length - 1].y - pointsR[0].y;

		// A wall with zero height takes the other wall's height.
		if(ll == 0f) {
			ll = rl;
		}
		if(rl == 0f) {
			rl = ll;
		}

		var le = pointsL == null ? new Vector2(-RoadBlockWall.backsideLimitX, ll) : pointsL[pointsL.Length - 1];
		var re = pointsR == null ? new Vector2( RoadBlockWall.backsideLimitX, rl) : pointsR[pointsR.Length - 1];

		this.widthBegin = rb.x - lb.x;
		this.widthEnd = re.x - le.x;
		this.centerBegin = (rb.x + lb.x) * 0.5f;
		this.centerEnd = (re.x + le.x) * 0.5f;
		this.slopeX = centerEnd - centerBegin;
		this.leftMax = -RoadBlockWall.backsideLimitX;
		if(pointsL != null) {
			for(int i = 0, len = pointsL.Length; i < len; ++i) {
				if(pointsL[i].x > leftMax) {
					leftMax = pointsL[i].x;
				}
			}
		}

		this.rightMin = RoadBlockWall.backsideLimitX;
		if(pointsR != null) {
			for(int i = 0, len = pointsR.Length; i < len; ++i) {
				if(pointsR[i].x < rightMin) {
					rightMin = pointsR[i].x;
				}
			}
		}

		this.length = ll < rl ? ll : rl;

		if(pointsL != null) {
			pointsL[pointsL.Length - 1].y = this.length;
			edgeL.points = pointsL;
		}
		if(pointsR != null) {
			pointsR[pointsR.Length - 1].y = this.length;
			edgeR.points = pointsR;
		}
	}

	/// <summary>
	/// Uses local positions, so both blocks must share a parent; a previous block at (0,0) with
	/// centerEnd 1 and length 8 puts one with centerBegin -0.5 at (1.5, 8).
	/// </summary>
	public void Connect(RoadBlock org) {
		var x = org.transform.localPosition.x + org.centerEnd - this.centerBegin;
		var y = org.transform.localPosition.y + org.length;

		this.transform.localPosition = new Vector2(x, y);
	}

	public void SetParent(Transform parent) {
		this.transform.parent = parent;
		this.transform.localPosition = Vector2.zero;
	}

	static void CopyProperties(RoadBlock trg, RoadBlock org) {
		trg.hasAlreadyCalcProperties = true;

		trg.widthBegin = org.widthBegin;
		trg.widthEnd = org.widthEnd;
		trg.centerBegin = org.centerBegin;
		trg.centerEnd = org.centerEnd;
		trg.slopeX = org.slopeX;
		trg.length = org.length;
		trg.rightMin = org.rightMin;
		trg.leftMax = org.leftMax;
		trg._forbiddenSpawn = org._forbiddenSpawn;
		trg._useOnlyOnce = org._useOnlyOnce;
	}
}
