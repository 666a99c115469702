/*
 * Rebuilds, every LateUpdate, a flat quad mesh that spans from begin to end. The quad is 0.1 wide,
 * and its U texture coordinate runs from 0 to five times the length. Start creates the mesh with
 * fixed indices for two triangles and adds the MeshFilter and MeshRenderer. OnDestroy destroys the
 * mesh.
 */
using UnityEngine;

public class Stage3Boss_Chain : GdMonoBehaviour {

	[SerializeField]
	Transform	begin;
	[SerializeField]
	Transform	end;
	[SerializeField]
	Material	mat;

	Mesh		mesh;
	Vector3[]	vertices = new Vector3[4];
	Vector2[]	uvs = new Vector2[4];
	int[]		indices = new int[6];

	readonly float hwidth = 0.05f;
	readonly float	lenCoef = 5f;

	void Start() {
		indices[0] = 0;
		indices[1] = 1;
		indices[2] = 2;
		indices[3] = 1;
		indices[4] = 3;
		indices[5] = 2;

		mesh = new Mesh();
		mesh.vertices = vertices;
		// The vertices must be assigned before SetIndices, because the indices refer to vertices 0
		// to 3.
		mesh.SetIndices(indices, MeshTopology.Triangles, 0);

		MeshFilter			filter = gameObject.AddComponent<MeshFilter>();
		filter.mesh = mesh;

		Renderer			renderer = gameObject.AddComponent<MeshRenderer>();
		renderer.sortingLayerName = "Wall";
		renderer.material = mat;
	}

	void LateUpdate() {
		// The vertices are written from world positions, so the object is kept at the origin so
		// that its position adds no offset.
		transform.position = Vector3.zero;
		Vector2		v = end.position - begin.position;
		float		len = v.magnitude;

		v /= len;
		float rad = Mathf.Deg2Rad * 90f;
		float sin = Mathf.Sin( rad );
		float cos = Mathf.Cos( rad );
		// Rotating the unit direction by 90 degrees gives the perpendicular (-v.y, v.x). For a
		// chain from (0,0) to (2,0), this is (0,1), scaled to (0,0.05) for the half width.
		Vector2		hy = new Vector2( cos*v.x - sin*v.y, sin*v.x + cos*v.y );
		hy *= hwidth;

		uvs[0] = new Vector2( 0f, 0f );
		uvs[1] = new Vector2( 0f, 1f );
		// A chain of length 2 gets U values from 0 to 10.
		uvs[2] = new Vector2( len*lenCoef, 0f );
		uvs[3] = new Vector2( len*lenCoef, 1f );
		mesh.uv = uvs;

		Vector3[]	v3s = mesh.vertices;
		v3s[0] = GdTransform.GetPos2d( begin ) - hy;
		v3s[1] = GdTransform.GetPos2d( begin ) + hy;
		v3s[2] = GdTransform.GetPos2d( end ) - hy;
		v3s[3] = GdTransform.GetPos2d( end ) + hy;
		mesh.vertices = v3s;
	}

	void OnDestroy() {
		Destroy(mesh);
	}

}
