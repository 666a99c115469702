// Stand-in for the Unity engine's MeshFilter: holds the mesh that a MeshRenderer draws.
namespace UnityEngine {
	public sealed class MeshFilter : Component {
		Mesh shared;
		[System.NonSerialized] Mesh own;

		public Mesh sharedMesh { get { return shared; } set { shared = value; } }
		// Reading mesh gives this filter its own copy of a shared mesh (a new empty mesh if none);
		// a mesh set here is the filter's own.
		public Mesh mesh {
			get {
				if (shared == null) shared = own = new Mesh();
				else if (shared != own) {
					own = Instantiate(shared);
					own.name = shared.name + " Instance";
					shared = own;
				}
				return shared;
			}
			set { shared = own = value; }
		}
	}
}
