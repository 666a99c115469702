/*
 * Builds one wall of a road block as a filled mesh running from the wall's points out to x =
 * ±backsideLimitX with a matching PolygonCollider2D, plus a child strip mesh drawn along the inner
 * edge. The wall is constructed, Create is called once and then SetParent, with SetActive and
 * Destroy managing it afterwards. The static last normal and line width for each side are handed
 * from one Create call to the next, so each wall's first strip vertex matches the end of the wall
 * built before it on that side.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoadBlockWall {
	public enum Side {
		L, R
	}
	public Side side { get; private set; }

	public void SetActive(bool b) {
		bool current = go.activeSelf;

		if(b && !current) {
			go.SetActive(true);
		}
		if(!b && current) {
			go.SetActive(false);
		}
	}

	/// <summary>
	/// Meshes made at runtime are not freed with their GameObjects, so both meshes are destroyed
	/// here too.
	/// </summary>
	public void Destroy() {
		Object.Destroy(go);
		Object.Destroy(goLine);
		Object.Destroy(mesh);
		Object.Destroy(lineMesh);

		go = null;
		goLine = null;
	}

	public void Create(Side side, Vector2[] points) {
		this.side = side;

		CreateBackPoints(points);

		int pointLen = points.Length;
		for(int i = 0; i < pointLen; ++i) {
			if(side == Side.L) {
				vertices.Add(points[i]);
				vertices.Add(backPoints[i]);
			}
			else {
				vertices.Add(points[i]);
				vertices.Add(backPoints[i]);
			}
		}
		// Rotates a segment direction by +90° for L and -90° for R, so a rising wall gets normals
		// pointing away from the road.
		var q = Quaternion.Euler(new Vector3(0, 0, side == Side.L ? 90f : -90));
		var normals = new Vector2[pointLen];
		for(int i = 0; i < pointLen - 1; ++i) {
			if(i == 0) {
				if(side == Side.L) {
					normals[i] = lastNormalLeft;
				}
				else {
					normals[i] = lastNormalRight;
				}
			}

			else {
				var diff = points[i+1] - points[i];
				diff.Normalize();
				normals[i] = q * diff;
			}
		}

		// Needs at least two points; the last normal repeats the one before it.
		normals[pointLen - 1] = normals[pointLen - 2];
		if(side == Side.L) {
			lastNormalLeft = normals[pointLen - 1];
		} else {
			lastNormalRight = normals[pointLen - 1];
		}

		var lineWidth = 0f;
		for(int i = 0; i < pointLen; ++i) {
			if(i == 0) {
				if(side == Side.L) {
					lineWidth = lastLineWidthLeft;
				}
				else {
					lineWidth = lastLineWidthRight;
				}
			}
			else {
				// Strip widths vary from 0.03 to 0.12 around the 0.1 base.
				lineWidth = this.lineWidth * UnityEngine.Random.Range(0.3f, 1.2f);
			}

			if(side == Side.L) {
				lineVertices.Add(points[i]);
				lineVertices.Add(points[i] + normals[i] * lineWidth);
			}
			else {
				// The R pair is reversed so each pair runs left to right on both sides, matching
				// the shared index pattern.
				lineVertices.Add(points[i] + normals[i] * lineWidth);
				lineVertices.Add(points[i]);
			}
		}
		if(side == Side.L) {
			lastLineWidthLeft = lineWidth;
		} else {
			lastLineWidthRight = lineWidth;
		}

		int cnt = 0;
		// Each consecutive pair of vertex pairs forms a quad of two triangles, so n points give n
		// - 1 quads.
		for(int i = 0; i < pointLen - 1; ++i) {
			indices.Add(cnt + 0);
			indices.Add(cnt + 1);
			indices.Add(cnt + 2);

			indices.Add(cnt + 1);
			indices.Add(cnt + 3);
			indices.Add(cnt + 2);

			lineIndices.Add(cnt + 0);
			lineIndices.Add(cnt + 1);
			lineIndices.Add(cnt + 2);

			lineIndices.Add(cnt + 1);
			lineIndices.Add(cnt + 3);
			lineIndices.Add(cnt + 2);

			cnt += 2;
		}

		// The path runs up the wall and then back along the outer edge, closing the polygon around
		// the filled area.
		for(int i = 0; i < pointLen; ++i) {
			colliderPath.Add(points[i]);
		}
		colliderPath.Add(backPoints[pointLen-1]);
		colliderPath.Add(backPoints[0]);
			
		mesh = new Mesh();
		mesh.vertices = vertices.ToArray();
		mesh.SetIndices(indices.ToArray(), MeshTopology.Triangles, 0);

		var collider = go.AddComponent<PolygonCollider2D>();
		collider.SetPath(0, colliderPath.ToArray());

		var meshFilter = go.AddComponent<MeshFilter>();
		meshFilter.mesh = mesh;

		var renderer = go.AddComponent<MeshRenderer>();
		var mat = Resources.Load<Material>("Materials/Wall");
		renderer.material = mat;
		renderer.sortingLayerName = "Wall";


		lineMesh = new Mesh();
		lineMesh.vertices = lineVertices.ToArray();
		lineMesh.SetIndices(lineIndices.ToArray(), MeshTopology.Triangles, 0);

		var lineMeshFilter = goLine.AddComponent<MeshFilter>();
		lineMeshFilter.mesh = lineMesh;

		var lineRenderer = goLine.AddComponent<MeshRenderer>();
		var lineMat = Resources.Load<Material>("Materials/WallLine");
		lineRenderer.material = lineMat;
		lineRenderer.sortingLayerName = "WallLine";
	}

	/// <summary>
	/// Sets world, not local, position; RoadBlock.Create calls it while the block is still at the
	/// world origin.
	/// </summary>
	public void SetParent(Transform parent) {
		go.transform.parent = parent;
		go.transform.position = Vector2.zero;
	}

	private void CreateBackPoints(Vector2[] points) {
		float x = backsideLimitX;

		if(side == Side.L) {
			x *= -1f;
		}

		int len = points.Length;
		for(int i = 0; i < len; ++i) {
			var p = points[i];
			p.x = x;

			backPoints.Add(p);
		}
	}

	GameObject go;
	GameObject goLine;

	Mesh mesh;
	Mesh lineMesh;

	List<Vector3> vertices = new List<Vector3>();
	List<int> indices = new List<int>();

	List<Vector3> lineVertices = new List<Vector3>();
	List<int> lineIndices = new List<int>();

	List<Vector2> colliderPath = new List<Vector2>();

	List<Vector3> backPoints = new List<Vector3>();

	public static readonly float backsideLimitX = 10f;

	readonly float lineWidth = 0.1f;
	static float lastLineWidthLeft = 0.1f;
	static float lastLineWidthRight = 0.1f;
	static Vector2 lastNormalLeft = Vector2.left;
	static Vector2 lastNormalRight = Vector2.right;

	public RoadBlockWall(string name) {
		go = new GameObject(name);
		go.layer = LayerMask.NameToLayer("Wall");
		go.tag = "Wall";

		goLine = new GameObject(name + "_line");
		goLine.transform.parent = go.transform;
	}
}
