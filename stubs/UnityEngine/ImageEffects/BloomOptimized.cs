// Stand-in for Unity Standard Assets' BloomOptimized: a bloom image effect that the game only turns on
// and off (its enabled flag); there is no image to bloom.
namespace UnityStandardAssets.ImageEffects {
	public class BloomOptimized : PostEffectsBase {
	}
}
