/*
 * Draws a beam between two relays as a stretched, textured quad. Start builds a quad mesh that
 * reaches from x 0 to 1. Fire points the object at the target and scales it along x until it
 * reaches the target, then fires the target relay. Alongside this, one routine switches between
 * the materials at random and another scrolls the texture. FadeOut replaces the growth with an
 * alpha fade and then destroys the object.
 */
using UnityEngine;
using System; //for Action
using System.Collections; //for IEnumerator
using System.Collections.Generic; //for List<>
using UnityEngine.UI; //Text, Image

public class ZodiacLaser : GdMonoBehaviour {
	[SerializeField] private float spd;
	[SerializeField] private Material[] mats;
	private ZodiacRelay org;
	private ZodiacRelay target;
	private Mesh mesh;
	private Renderer meshRend;
	private int curMatIdx = 0;
	private float scalex = 0.0f;

	private GdCoroutine mainLoop = new GdCoroutine();
	private GdCoroutine matIdxLoop = new GdCoroutine();
	private GdCoroutine uvLoop = new GdCoroutine();

	[SerializeField] private float uvCoef = 0.1f;
	[SerializeField] private float wCoef = 0.5f;
	[SerializeField] private float matWaitSec = 0.06f;
	[SerializeField] private float vSpd = 1.0f;

	/// <summary>
	/// Set only after the beam has reached its target and fired it.
	/// </summary>
	public bool fired { get; private set; }

	private Vector3[] vertices = new Vector3[4];
	private Vector2[] uvs = new Vector2[4];
	private int[] indices = new int[6];
	private Color[] colors = new Color[4];

	//========

	//=============================
	// public func
	//=============================

	public void Fire(ZodiacRelay org, ZodiacRelay target) {
		this.org = org;
		this.target = target;
		mainLoop.Start(MainLoop());
		matIdxLoop.Start(MatIdxLoop());
		uvLoop.Start(UVLoop());
	}

	public void FadeOut() {
		mainLoop.Start(MainLoop_FadeOut());
	}

	//=============================
	// private func
	//=============================

	private void Start() {
		GdTransform.SetScaleX(transform, 0);

		// Two triangles, 0-1-2 and 1-3-2, cover the quad.
		indices[0] = 0;
		indices[1] = 1;
		indices[2] = 2;
		indices[3] = 1;
		indices[4] = 3;
		indices[5] = 2;
		// The quad is wCoef tall on each side of its axis and one unit long, so the x scale equals
		// the beam length.
		vertices[0] = -Vector3.up * wCoef;
		vertices[1] = Vector3.up * wCoef;
		vertices[2] = vertices[0] + Vector3.right;
		vertices[3] = vertices[1] + Vector3.right;
		var col = Color.white;
		colors[0] = col;
		colors[1] = col;
		colors[2] = col;
		colors[3] = col;

		mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.SetIndices(indices, MeshTopology.Triangles, 0);
		mesh.colors = colors;
		// A fixed 10-unit box replaces the bounds computed from the vertices.
		mesh.bounds = new Bounds(Vector3.zero, Vector3.one * 10.0f);

		var meshFilter = gameObject.AddComponent<MeshFilter>();
		meshFilter.mesh = this.mesh;

		this.meshRend = gameObject.AddComponent<MeshRenderer>();
		meshRend.sortingLayerName = "EnemyBullet2";
		this.meshRend.material = mats[0];
	}

	private void Update() {
		mainLoop.Update();
		uvLoop.Update();
		matIdxLoop.Update();
	}

	private void OnDestroy() {
		// A mesh made with new Mesh is not freed along with the GameObject, so it is destroyed
		// here.
		Destroy(mesh);
	}

	private IEnumerator MatIdxLoop() {
		while(true) {
			// Hands GdCoroutine a random fraction of matWaitSec before each switch.
			yield return matWaitSec * UnityEngine.Random.value;
			// Adds 1 to Length-1 and wraps, so with at least two materials the new index always
			// differs from the old; for example, with 4 materials, index 3 plus 2 gives 5, which
			// wraps to 1.
			curMatIdx += UnityEngine.Random.Range(1, mats.Length);
			while(curMatIdx >= mats.Length) {
				curMatIdx -= mats.Length;
			}
			meshRend.material = mats[curMatIdx];
		}
	}

	private IEnumerator MainLoop() {
		var dir = (Vector2)(target.transform.position - transform.position);
		var dis = dir.magnitude;
		dir /= dis;
		transform.rotation = Quaternion.FromToRotation(Vector2.right, dir);
		// Growth time is distance over speed: 3 units at spd 6 take 0.5 s, and after 0.25 s t is
		// 0.5 and the beam is 1.5 long.
		var sec = dis / spd;
		var curSec = sec;
		while(curSec > 0.0f) {
			curSec -= Time.deltaTime;
			curSec = Mathf.Max(curSec, 0.0f);
			var t = 1.0f - curSec / sec;
			t = Mathf.Min(t, 1.0f);
			scalex = t * dis;
			GdTransform.SetScaleX(transform, scalex);
			yield return null;
		}
		// Passes the relay this beam came from on to the target relay.
		target.Fire(org);
		fired = true;
	}

	/// <summary>
	/// Replaces MainLoop in its slot, so a beam still growing stops and does not fire its target.
	/// </summary>
	private IEnumerator MainLoop_FadeOut() {
		var a = 1.0f; //※Alpha値
		while(a > 0.0f) {
			// Alpha drops 3 per second, reaching zero in about 1/3 s.
			a -= 3.0f * Time.deltaTime;
			a = Mathf.Max(a, 0.0f);
			var col = Color.white;
			col.a = a;
			colors[0] = col;
			colors[1] = col;
			colors[2] = col;
			colors[3] = col;
			mesh.colors = colors;
			yield return null;
		}
		Destroy(gameObject);
	}

	private IEnumerator UVLoop() {
		var curV = 0.0f;
		while(true) {
			uvs[0] = new Vector2(0.0f, curV);
			uvs[1] = new Vector2(1.0f, curV);
			// The V span grows with beam length, so the texture tiles rather than stretches: a
			// beam 2 long with uvCoef 0.1 spans 0.2 in V.
			uvs[2] = new Vector2(0.0f, curV + scalex * uvCoef);
			uvs[3] = new Vector2(1.0f, curV + scalex * uvCoef);
			mesh.uv = uvs;
			curV += vSpd * Time.deltaTime;
			yield return null;
		}
	}
}
