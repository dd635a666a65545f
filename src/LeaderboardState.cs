/// <summary>
/// Selects which leaderboard view is shown: friends or everyone.
/// </summary>
public enum LeaderboardState
{
    Friends,
    All
}
