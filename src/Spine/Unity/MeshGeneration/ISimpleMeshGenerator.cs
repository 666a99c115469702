/*
 * Turns a Skeleton into a Unity Mesh and keeps the last one; Scale is write-only, and the other
 * options are read-write.
 */
namespace Spine.Unity.MeshGeneration {
	public interface ISimpleMeshGenerator {
		UnityEngine.Mesh GenerateMesh(Skeleton skeleton);
		UnityEngine.Mesh LastGeneratedMesh { get; }
		float Scale { set; }
		float ZSpacing { get; set; }
		bool AddNormals { get; set; }
		bool AddTangents { get; set; }
	}
}
