// Stand-in for the Unity engine's MeshRenderer: renders the mesh of the MeshFilter on its object.
namespace UnityEngine {
	public sealed class MeshRenderer : Renderer {
		internal override bool GetLocalBounds(out Bounds local) {
			local = default(Bounds);
			MeshFilter filter = GetComponent<MeshFilter>();
			Mesh mesh = filter == null ? null : filter.sharedMesh;
			if (mesh == null) return false;
			local = mesh.bounds;
			return true;
		}
	}
}
