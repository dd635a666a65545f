/// <summary>
/// Identifies each menu, with None meaning no menu.
/// </summary>
public enum Menu
{
    None,
    Main,
    Options,
    Shop,
    InGame,
    Score,
    Achievements,
    Leaderboard
}
