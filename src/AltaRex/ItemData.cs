namespace AltaRex
{
    /// <summary>
    /// One shop item of the server's item list.
    /// </summary>
    public struct ItemData
    {
        public int itemId;
        public string itemName;
        public string itemPrice;
    }
}
