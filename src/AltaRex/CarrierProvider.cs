namespace AltaRex
{
    /// <summary>
    /// Shop carrier. The value is sent to the server; Playphone (TELKOMSEL), Dunia, Google Play and
    /// Ais keep the numbers of the Gaia.initializeShop table, and the rest follow them.
    /// </summary>
    public enum CarrierProvider
    {
        NULL = -1,
        TELKOMSEL = 0,
        DUNIA = 1,
        GOOGLEPLAY = 2,
        AIS = 3,
        SINGTEL = 4,
        GOOGLEPLAY_JP = 5
    }
}
