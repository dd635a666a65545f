/// <summary>
/// Collectible tagged with BonusType.Magnet. All of its behaviour comes from BonusCollectibleBase.
/// </summary>
public class MagnetCollectibleController : BonusCollectibleBase
{
	public MagnetCollectibleController()
	{
		BonusType = BonusType.Magnet;
	}
}
