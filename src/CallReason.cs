/// <summary>
/// Its default value, 0, is None, the first member.
/// </summary>
public enum CallReason
{
    None,
    NewGame,
    Die,
    GetDamage
}
