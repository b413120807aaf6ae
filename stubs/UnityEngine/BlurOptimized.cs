// Stand-in of the renderer's blur image effect (not the effect): a behaviour that is only enabled
// or disabled, as the pause menu sets it.
namespace UnityStandardAssets.ImageEffects {
	public class BlurOptimized : UnityEngine.MonoBehaviour { }
}
