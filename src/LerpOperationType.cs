/// <summary>
/// Whether a lerp operation moves its value up or down.
/// </summary>
public enum LerpOperationType
{
    Incremental,
    Decremental
}
