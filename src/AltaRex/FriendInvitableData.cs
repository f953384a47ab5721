namespace AltaRex
{
    /// <summary>
    /// A friend who can be invited. A struct of exactly these fields, so a local is usable once each
    /// is assigned.
    /// </summary>
    public struct FriendInvitableData
    {
        public string m_name;
        public string m_token;
        public string m_picture;
        public string m_id;
    }
}
