/// <summary>
/// Removes itself through Destroy when its OnAnimationFinished callback is invoked.
/// </summary>
public class WaterSplashV2EffectController : CustomMonoBehaviour
{
	private void OnAnimationFinished()
	{
		Destroy();
	}
}
