/// <summary>
/// Collectible tagged with BonusType.WaterBoard. All of its behaviour comes from
/// BonusCollectibleBase.
/// </summary>
public class WaterBoardCollectibleController : BonusCollectibleBase
{
	public WaterBoardCollectibleController()
	{
		BonusType = BonusType.WaterBoard;
	}
}
