// Stand-in for the Spine runtime's SkeletonRenderer: the component that holds a skeleton and draws it.
using UnityEngine;

namespace Spine.Unity {
	public class SkeletonRenderer : MonoBehaviour {
		// Runtime state: a new skeleton for each instance, not copied by Instantiate.
		[System.NonSerialized] public Skeleton skeleton = new Skeleton();

		public Skeleton Skeleton { get { return skeleton; } }

		// The runtime builds the skeleton's mesh here; the drawing is art, so there is nothing to build.
		public virtual void LateUpdate() { }
	}
}
