// Shared by the SDK stand-ins (no vendor type): runs a callback after some game time on a hidden
// host object, the way the SDKs answer a call on a later frame.
using System;
using System.Collections;
using UnityEngine;

internal class PluginDelay : MonoBehaviour
{
    private static PluginDelay s_host;

    public static void after(float seconds, Action action)
    {
        if (s_host == null)
        {
            GameObject host = new GameObject("PluginDelay");
            host.hideFlags = HideFlags.HideAndDontSave;
            DontDestroyOnLoad(host);
            s_host = host.AddComponent<PluginDelay>();
        }
        s_host.StartCoroutine(wait(seconds, action));
    }

    private static IEnumerator wait(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}
