// Stand-in for Unity Standard Assets' PostEffectsBase: the base of the camera image effects; no image
// is processed here.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects {
	public class PostEffectsBase : MonoBehaviour {
	}
}
