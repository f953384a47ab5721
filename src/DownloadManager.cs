using UnityEngine;
using System.Collections.Generic;
using System;
/// <summary>
/// Download manager.
/// 
/// Handles the downloading of a user's profile image found in facebook.
/// </summary>
public class DownloadManager : MonoBehaviour {
	
	/// <summary>
	/// Image callback when the corresponding request is finished.
	/// 	int PROFILE_TYPE -> Global/Social leaderboard
	/// 	int ITERATOR -> The iterator of what order this image is.
	/// 	string FACEBOOk_ID -> Facebook Id of the user.
	/// 	Texture2D PIC -> The picture downloaded as a texture.
	/// </summary>
	public event Action<int /*PROFILE_TYPE*/, int /*ITERATOR*/, string /*FACEBOOk_ID*/, Texture2D /*PIC*/> OnProfileImageLoaded = delegate {};


	/// <summary>
	/// One instance tracks one request. A second LoadProfileImage call overwrites these fields, so
	/// both images report the later values.
	/// </summary>
	private int m_type;
	private int m_iterator;
	private string m_facebookId = string.Empty;
	private Dictionary<int, Texture2D> profileImages = new Dictionary<int, Texture2D>();
	
	/// <summary>
	/// Loads the specific profile image of a user
	/// </summary>
	/// <param name="p_type">profile type. 0 == global 1 == social.</param>
	/// <param name="p_iterator">iterator.</param>
	/// <param name="p_facebookid">facebook id of the user.</param>
	public void LoadProfileImage (int p_type, int p_iterator, string p_facebookid)
	{
		m_type = p_type;
		m_iterator = p_iterator;
		m_facebookId = p_facebookid;
		WWWTextureLoader loader = WWWTextureLoader.Create ();
		loader.OnLoad += OnNormalImageLoaded;
		// p_facebookid forms the path segment of the Graph picture URL.
		string url = "https://graph.facebook.com/" + p_facebookid + "/picture?type=small";
		loader.LoadTexture (url);
	}
	
	/// <summary>
	/// Loads the invitable profile image from the given url.
	/// </summary>
	/// <param name="p_iterator">P_iterator.</param>
	/// <param name="p_url">P_url.</param>
	public void LoadInvitableProfileImage (int p_iterator, string p_url)
	{
		// Only the iterator is set here. m_type and m_facebookId keep the values from any earlier
		// call, or their initial ones.
		m_iterator = p_iterator;
		WWWTextureLoader loader = WWWTextureLoader.Create ();
		loader.OnLoad += OnNormalImageLoaded;
		loader.LoadTexture (p_url);
	}
	
	// Returns the event when a specific picture is loaded. This is called by LoadProfileImage().
	private void OnNormalImageLoaded (Texture2D image)
	{
		// Reports the fields as they are when the image arrives, not as they were when the load
		// began.
		OnProfileImageLoaded.Invoke(m_type, m_iterator, m_facebookId, image);
	}
}
