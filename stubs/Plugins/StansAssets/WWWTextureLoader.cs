// Stand-in for Stan's Assets' WWWTextureLoader: loads a texture through the engine's WWW and
// reports it by OnLoad, or null when the request fails; the loader object then goes away.
using System;
using System.Collections;
using UnityEngine;

public class WWWTextureLoader : MonoBehaviour
{
    public event Action<Texture2D> OnLoad = delegate { };

    public static WWWTextureLoader Create()
    {
        return new GameObject("WWWTextureLoader").AddComponent<WWWTextureLoader>();
    }

    public void LoadTexture(string url)
    {
        StartCoroutine(load(url));
    }

    private IEnumerator load(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        OnLoad(string.IsNullOrEmpty(www.error) ? www.texture : null);
        Destroy(gameObject);
    }
}
