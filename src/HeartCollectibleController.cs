/// <summary>
/// Collectible tagged with BonusType.Heart. All of its behaviour comes from BonusCollectibleBase.
/// </summary>
public class HeartCollectibleController : BonusCollectibleBase
{
	public HeartCollectibleController()
	{
		BonusType = BonusType.Heart;
	}
}
