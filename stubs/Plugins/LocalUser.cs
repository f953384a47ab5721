// Shared by the social stand-ins (no vendor type): the local account that Facebook and Twitter
// log in as, named after the machine user, with ids derived from that name.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

internal static class LocalUser
{
    public static string Name
    {
        get { return string.IsNullOrEmpty(Environment.UserName) ? "player" : Environment.UserName; }
    }

    public static string Locale
    {
        get { return CultureInfo.CurrentCulture.Name.Replace('-', '_'); }
    }

    // A 15-digit numeric id, the same for the same user and network on every run.
    public static string idFor(string network)
    {
        byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(network + ":" + Name));
        ulong value = BitConverter.ToUInt64(hash, 0) % 900000000000000UL + 100000000000000UL;
        return value.ToString(CultureInfo.InvariantCulture);
    }

    private static long s_lastPostId;

    // A post id not given before: the clock in milliseconds, raised past the last one.
    public static string newPostId()
    {
        s_lastPostId = Math.Max(s_lastPostId + 1, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
        return s_lastPostId.ToString(CultureInfo.InvariantCulture);
    }
}
