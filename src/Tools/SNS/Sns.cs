using System;
using UnityEngine;
using Tools.Utils;

namespace Tools.SNS
{
	public abstract class Sns 
	{
		// Variables.
		protected bool m_isInitialized;
		protected bool m_isInitializing;
		protected bool m_isDebugMode;

		protected float m_initUpdateInterval;
		protected float m_initStartTime;
		protected double m_initLastInterval;

		// Callback functions.
		protected Action m_onInitializeFinished;
		protected Action m_onInitializeFailed;
		protected Action m_onAuthenticationFinished;
		protected Action m_onAuthenticationFailed;
		protected Action m_onPostingFinished;
		protected Action m_onPostingFailed;
		protected Action m_onLogoutFinished;
		
		/// <summary>
		/// Initialize sns service.
		/// </summary>
		/// <param name="p_args">Initialization parameters.</param>
		public abstract void initialize(Parameters p_args);
		
		/// <summary>
		/// Login to sns service.
		/// </summary>
		public abstract void login();

		/// <summary>
		/// Logout from sns service.
		/// </summary>
		public abstract void logout();
		
		/// <summary>
		/// Post an image to sns service.
		/// </summary>
		/// <param name="p_subject">Subject.</param>
		/// <param name="p_imagePath">Image to post.</param>
		/// <param name="p_useNativeIntent">Using native intent.</param>
		public abstract void postImage(string p_subject, string p_imagePath, bool p_useNativeIntent);
		
		/// <summary>
		/// Post an image to sns service.
		/// </summary>
		/// <param name="p_subject">Subject.</param>
		/// <param name="p_texture">Image to post.</param>
		/// <param name="p_useNativeIntent">Using native intent.</param>
		public abstract void postImage(string p_subject, Texture2D p_texture, bool p_useNativeIntent);
		
		/// <summary>
		/// Post a message to sns service.
		/// </summary>
		/// <param name="p_message">Message to post.</param>
		/// <param name="p_useNativeIntent">Using native intent.</param>
		public abstract void postMessage(string p_message, bool p_useNativeIntent);
		
		/// <summary>
		/// Post a feed share
		/// </summary>
		/// <param name="p_subject">Subject.</param>
		/// <param name="p_caption">Caption.</param>
		/// <param name="p_description">Description.</param>
		/// <param name="p_url">URL.</param>
		/// <param name="p_imgSrc">Image path.</param>
		/// <param name="p_useNativeIntent">Using native intent.</param>
		public abstract void postFeedShare(string p_subject, string p_caption, string p_description, string p_url, string p_imgSrc, bool p_useNativeIntent);
		
		/// <summary>
		/// Check if user is logged in.
		/// </summary>
		/// <returns>true, if in, false otherwise.</returns>
		public abstract bool isLoggedIn();
		
		/// <summary>
		/// Get the logged user data.
		/// </summary>
		/// <returns>The user data.</returns>
		public abstract SnsUserData getUserData();
		
		/// <summary>
		/// Update the specified deltaTimeMs.
		/// </summary>
		/// <param name="p_deltaTimeMs">Delta time ms.</param>
		public abstract void update(float p_deltaTimeMs);

		/// <summary>
		/// Shutdown
		/// </summary>
		public abstract void shutdown();
		
		/// <summary>
		/// Register a callback.
		/// </summary>
		/// <param name="p_eventId">Event identifier.</param>
		/// <param name="p_callback">Call back function.</param>
		public void registerCallback(SnsEventId p_eventId, Action p_callback)
		{
			// Each event keeps a single callback, so a new registration replaces the old one, and
			// unknown IDs are ignored.
			switch (p_eventId)
			{
			case SnsEventId.ON_INITIALIZED_FINISHED:
				m_onInitializeFinished = p_callback;
				break;
			case SnsEventId.ON_INITIALIZE_FAILED:
				m_onInitializeFailed = p_callback;
				break;
			case SnsEventId.ON_AUTHENTICATION_FINISHED:
				m_onAuthenticationFinished = p_callback;
				break;
			case SnsEventId.ON_AUTHENTICATION_FAILED:
				m_onAuthenticationFailed = p_callback;
				break;
			case SnsEventId.ON_POSTING_FINISHED:
				m_onPostingFinished = p_callback;
				break;
			case SnsEventId.ON_POSTING_FAILED:
				m_onPostingFailed = p_callback;
				break;
			case SnsEventId.ON_LOGOUT_FINISHED:
				m_onLogoutFinished = p_callback;
				break;
			}
		}
		
		// Constructor.
		protected Sns() { }
	}
}
