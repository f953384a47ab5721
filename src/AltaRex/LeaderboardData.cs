namespace AltaRex
{
    /// <summary>
    /// One leaderboard row as the server gives it; the score is text.
    /// </summary>
    public struct LeaderboardData
    {
        public string m_name;
        public string m_score;
        public string m_facebookId;
    }
}
