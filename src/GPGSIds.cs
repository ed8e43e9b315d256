/// <summary>
/// Leaderboard ID strings for the dodge and defend-island modes.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_dodge__mode = "YOUR_DODGE_MODE_LEADERBOARD_ID";
    public const string leaderboard_defend_island_mode = "YOUR_DEFEND_ISLAND_MODE_LEADERBOARD_ID";
}
