/*
 * Holds the provider class names chosen by carrier and the parameter record a service fills in
 * before sending an HTTP request.
 */
using UnityEngine;

namespace AltaRex
{
public class ProviderDirectory
{
    public const string DUNIA_DIR               = "com.ixrovan.gaia.provider.DuniaProvider";
    public const string TELKOMSEL_DIR           = "com.ixrovan.gaia.provider.PlayphoneProvider";
    /// <summary>
    /// Same value as TELKOMSEL_DIR, so both carriers load the same provider class.
    /// </summary>
    public const string SINGTEL_DIR             = "com.ixrovan.gaia.provider.PlayphoneProvider";
    public const string GOOGLEPLAY_DIR          = "com.ixrovan.gaia.provider.GooglePlayProvider";
    public const string AIS_DIR                 = "com.ixrovan.gaia.provider.AisProvider";
}

}

public class GaiaParam
{
    public string    service;
    public string    request;
    public string    sessionKey;
    public string    flags;
}
