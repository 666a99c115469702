// Stand-in for the Unity engine's Mesh: vertex data and index lists, checked as the engine checks them,
// with bounds computed from the vertices.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class Mesh : Object {
		Vector3[] verts = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		Color[] cols = new Color[0];
		int[][] subIndices = { new int[0] };
		MeshTopology[] topologies = { MeshTopology.Triangles };
		Bounds box;

		#region Vertex data
		// A new count resizes the other channels; it may not drop vertices that indices still use.
		public Vector3[] vertices {
			get { return (Vector3[])verts.Clone(); }
			set {
				value = value ?? new Vector3[0];
				if (MaxIndex() >= value.Length) {
					Debug.LogError("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array.");
					return;
				}
				verts = (Vector3[])value.Clone();
				if (uvs.Length > 0) Array.Resize(ref uvs, verts.Length);
				if (cols.Length > 0) Array.Resize(ref cols, verts.Length);
			}
		}
		public Vector2[] uv {
			get { return (Vector2[])uvs.Clone(); }
			set { value = value ?? new Vector2[0]; if (FitsVertices(value, "uv")) uvs = (Vector2[])value.Clone(); }
		}
		public Color[] colors {
			get { return (Color[])cols.Clone(); }
			set { value = value ?? new Color[0]; if (FitsVertices(value, "colors")) cols = (Color[])value.Clone(); }
		}

		// A channel is either empty or one value per vertex.
		bool FitsVertices(Array a, string channel) {
			if (a.Length == 0 || a.Length == verts.Length) return true;
			Debug.LogError("Mesh." + channel + " is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
			return false;
		}
		#endregion

		#region Indices
		// All triangles of all submeshes; setting them makes one submesh of triangles.
		public int[] triangles {
			get {
				List<int> all = new List<int>();
				for (int i = 0; i < subIndices.Length; i++) if (topologies[i] == MeshTopology.Triangles) all.AddRange(subIndices[i]);
				return all.ToArray();
			}
			set {
				if (!IndicesValid(value, MeshTopology.Triangles)) return;
				subIndices = new int[][] { (int[])value.Clone() };
				topologies = new MeshTopology[] { MeshTopology.Triangles };
				RecalculateBounds();
			}
		}

		public void SetIndices(int[] indices, MeshTopology topology, int submesh, bool calculateBounds = true) {
			if (submesh < 0 || submesh >= subIndices.Length) {
				Debug.LogError("Failed setting triangles. Submesh index is out of bounds.");
				return;
			}
			if (!IndicesValid(indices, topology)) return;
			subIndices[submesh] = (int[])indices.Clone();
			topologies[submesh] = topology;
			if (calculateBounds) RecalculateBounds();
		}

		// Whole primitives only, each index naming an existing vertex.
		bool IndicesValid(int[] indices, MeshTopology topology) {
			if (indices == null) throw new ArgumentNullException("indices");
			int per = topology == MeshTopology.Triangles ? 3 : topology == MeshTopology.Quads ? 4 : topology == MeshTopology.Lines ? 2 : 1;
			if (indices.Length % per != 0) {
				Debug.LogError("Failed setting triangles. The number of supplied indices must be a multiple of " + per + ".");
				return false;
			}
			foreach (int i in indices) if (i < 0 || i >= verts.Length) {
				Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
				return false;
			}
			return true;
		}

		int MaxIndex() {
			int max = -1;
			foreach (int[] list in subIndices) foreach (int i in list) if (i > max) max = i;
			return max;
		}
		#endregion

		#region Bounds
		public Bounds bounds { get { return box; } set { box = value; } }

		// The box around all vertices (a zero box at the origin for none).
		public void RecalculateBounds() {
			if (verts.Length == 0) { box = new Bounds(Vector3.zero, Vector3.zero); return; }
			Vector3 min = verts[0], max = verts[0];
			foreach (Vector3 v in verts) {
				min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
				max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
			}
			box = new Bounds((min + max) * 0.5f, max - min);
		}
		#endregion
	}
}
