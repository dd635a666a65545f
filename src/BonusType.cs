/// <summary>
/// The four bonus kinds that pickups and player bonus controllers share.
/// </summary>
public enum BonusType
{
    Heart,
    Magnet,
    WaterBoard,
    BubbleShield
}
