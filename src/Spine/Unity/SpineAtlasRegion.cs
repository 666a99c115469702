using UnityEngine;
namespace Spine.Unity {
	/// <summary>Use with a string property marked with SpineAtlasRegion to provide a dropdown in the Unity Inspector.</summary>
	public class SpineAtlasRegion : PropertyAttribute {}
}
