/*
 * Downloads an image from a URL on a GameObject created just for the request, which runs the
 * coroutine. The callback then gets a new Texture2D, or null if the request reported an error.
 */
using UnityEngine;
using System;
using System.Collections;

public class AsyncImageDownloader : MonoBehaviour {
	public static void download(string p_url, Action<Texture2D> p_onDownloadFinished)
	{
		
		GameObject gameObj = new GameObject ("AsyncImageDownloader");
		AsyncImageDownloader downloader = gameObj.AddComponent <AsyncImageDownloader>();
		downloader.StartCoroutine (downloader.AsyncDownload (p_url, p_onDownloadFinished));
	}

	IEnumerator AsyncDownload(string p_url, Action<Texture2D> p_onDownloadFinished)
	{
		WWW www = new WWW (p_url);

		yield return www;

		if(p_onDownloadFinished != null)
		{
			if(string.IsNullOrEmpty(www.error))
			{
				// LoadImageIntoTexture replaces both the contents and the 2x2 size with the
				// downloaded image.
				Texture2D newTex = new Texture2D(2, 2);
				www.LoadImageIntoTexture(newTex);
				p_onDownloadFinished(newTex);
			}
			else
			{
				p_onDownloadFinished(null);
			}
		}

		// The request is disposed whether or not a callback was given, and the host GameObject is
		// removed ten seconds later.
		www.Dispose();

		//kill's self after n seconds
		Destroy (gameObject, 10f);
	}
}
