namespace AltaRex
{
    /// <summary>
    /// Which leaderboard a request is for. The values are the download type tags: 0 global, 1 social.
    /// </summary>
    public enum LeaderboardScope
    {
        GLOBAL = 0,
        SOCIAL = 1
    }
}
