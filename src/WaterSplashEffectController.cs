/// <summary>
/// Removes itself through Destroy when its OnAnimationFinished callback is invoked.
/// </summary>
public class WaterSplashEffectController : CustomMonoBehaviour
{
	private void OnAnimationFinished()
	{
		Destroy();
	}
}
