namespace AltaRex
{
    /// <summary>
    /// The news message and the app version it was read for.
    /// </summary>
    public struct NewsData
    {
        public string m_message;
        public int m_version;
    }
}
