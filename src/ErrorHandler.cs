using System;
using System.IO;
using System.Net;
using UnityEngine;

/// <summary>
/// Error handler.
/// 
/// Validates returned results.
/// 
/// </summary>
public class ErrorHandler : MonoBehaviour 
{
    /// <summary>
    /// Determines whether this instance is response valid the specified p_response.
    /// </summary>
    /// <returns><c>true</c> if this instance is response valid the specified p_response; otherwise, <c>false</c>.</returns>
    /// <param name="p_response">P_response.</param>
    public static bool isResponseValid(string p_response)
    {
        // A reply that starts with "-" or equals "0" counts as an error. p_response must not be
        // null.
        if (p_response.StartsWith("-") || p_response.Equals("0"))
        {
            return false;
        }

        return true;
    }

    public static bool isInternetAvailable()
    {
        WebClient myClient = new WebClient();
        try
        {
            // Blocks until the request finishes. Any exception, not only a network failure, yields
            // false.
            Stream newLocation = myClient.OpenRead("http://www.google.com");
            newLocation.Dispose();
            return true;
        }
        catch (Exception e)
        {
            e.ToString();
            return false;

        }
        finally
        {
            myClient.Dispose();
        }
    }
}
