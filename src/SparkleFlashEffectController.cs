/// <summary>
/// Removes itself through Destroy when its OnAnimationFinished callback is invoked.
/// </summary>
public class SparkleFlashEffectController : CustomMonoBehaviour
{
	private void OnAnimationFinished()
	{
		Destroy();
	}
}
