using UnityEngine;
using System;
using System.Security.Cryptography;
using Tools.Utils;

namespace Tools.SNS
{
	public class SnsBridge : MonoBehaviour
	{
		// Variables.
		private Sns m_snsProviderNoAuth;
		private Sns m_snsProviderFacebook;
		private Sns m_snsProviderTwitter;
		private Sns m_snsProviderInstagram;
		private Sns m_snsProvider;
		private SnsType m_snsProviderType = SnsType.SNS_NO_AUTH;

		// Properties.
		private static SnsBridge s_instance = null;
		public static SnsBridge instance
		{
			get
			{
				if (null == s_instance)
				{
					// An instance already in the scene is reused before a hidden one is created.
					s_instance = FindObjectOfType(typeof(SnsBridge)) as SnsBridge;
				}
				
				if (null == s_instance)
				{
					GameObject go = new GameObject("SnsBridgeObject");
					go.hideFlags = HideFlags.HideAndDontSave;
					s_instance = go.AddComponent<SnsBridge>();
					DontDestroyOnLoad(s_instance);
				}
				
				return s_instance;
			}
		}
		
		public void Awake()
		{
			// Already exists.
			if (null != s_instance)
			{
				// A duplicate destroys its own object, yet DontDestroyOnLoad is still called on
				// that object below.
				Destroy(gameObject);
			}
			else
			{
				s_instance = this;
			}

			DontDestroyOnLoad(gameObject);
		}
		
		// Loop.
		public void OnEnable()
		{
			// Create the Facebook instance.
			if (null == m_snsProviderFacebook)
			{
				m_snsProviderFacebook = new Tools.SNS.Facebook.SnsFacebook();
			}

			// Create the Twitter instance.
			if (null == m_snsProviderTwitter)
			{
				m_snsProviderTwitter = new Tools.SNS.Twitter.SnsTwitter();
			}
		}

		public void OnDisable()
		{
			// Disabling runs a full shutdown, which clears the singleton if it is this bridge and
			// every provider; OnEnable only builds Facebook and Twitter again.
			shutdown();
		}

		public void Update()
		{
			// Update the Facebook instance.
			if (m_snsProviderFacebook != null)
			{
				m_snsProviderFacebook.update(Time.deltaTime);
			}

			// Update the Twitter instance.
			if (m_snsProviderTwitter != null)
			{
				m_snsProviderTwitter.update(Time.deltaTime);
			}

			// The active provider is updated here only when it is not one of the providers above.
			if (m_snsProvider != null && m_snsProvider != m_snsProviderFacebook && m_snsProvider != m_snsProviderTwitter)
			{
				m_snsProvider.update(Time.deltaTime);
			}
		}

		// Methods.
		public void setSnsProvider(SnsType p_snsProviderType)
		{
			m_snsProviderType = p_snsProviderType;
			// For no-auth and Instagram this yields null, since those providers are never created
			// here, and every call after that does nothing.
			m_snsProvider = getSnsProvider();
		}
		
		public void initialize(SnsType p_snsType, Parameters p_args)
		{
			// The provider has to be chosen first; initialize does nothing while no provider is
			// set.
			setSnsProvider(p_snsType);
			initialize(p_args);
		}
		
		public void initialize(Parameters p_initParams)
		{
			if (m_snsProvider == null)
			{
				return;
			}
			
			m_snsProvider.initialize(p_initParams);
		}
		
		public void login()
		{
			if (m_snsProvider == null)
			{
				return;
			}
			
			m_snsProvider.login();
		}
		
		public void postImage(string p_subject, string p_imagePath, bool p_useNativeIntent)
		{
			if (m_snsProvider == null)
			{
				return;
			}
			
			m_snsProvider.postImage(p_subject, p_imagePath, p_useNativeIntent);
		}
		
		public void postImage(string p_subject, Texture2D p_texture, bool p_useNativeIntent)
		{
			if (m_snsProvider == null)
			{
				return;
			}
			
			m_snsProvider.postImage(p_subject, p_texture, p_useNativeIntent);
		}
		
		public void postMessage(string p_message, bool p_useNativeIntent)
		{
			if (m_snsProvider == null)
			{
				return;
			}
			
			m_snsProvider.postMessage(p_message, p_useNativeIntent);
		}
		
		public void postFeedShare(string p_subject, string p_caption, string p_description, string p_url, string p_imgSrc, bool p_useNativeIntent)
		{
			if (m_snsProvider == null)
			{
				return;
			}
			
			m_snsProvider.postFeedShare(p_subject, p_caption, p_description, p_url, p_imgSrc, p_useNativeIntent);
		}
		
		public void logout()
		{
			if (m_snsProvider == null)
			{
				return;
			}
			
			m_snsProvider.logout();
		}

		public bool isLoggedIn()
		{
			if (m_snsProvider == null)
			{
				return false;
			}
			
			return m_snsProvider.isLoggedIn();
		}

		public SnsUserData getUserData()
		{
			if (m_snsProvider == null)
			{
				return null;
			}
			
			return m_snsProvider.getUserData();
		}

		public void registerCallback(SnsEventId p_eventId, Action p_callback)
		{
			if (m_snsProvider == null)
			{
				return;
			}
			
			m_snsProvider.registerCallback(p_eventId, p_callback);
		}

		public void shutdown()
		{
			// The singleton is cleared first when it is this bridge, so the next access to instance
			// finds or creates a new bridge; a destroyed duplicate leaves the live one in place.
			if (s_instance == this)
			{
				s_instance = null;
			}

			// Release SNS provider.
			if (m_snsProvider != null)
			{
				m_snsProvider.shutdown();
				m_snsProvider = null;
			}

			// Release NoAuth provider.
			if (m_snsProviderNoAuth != null)
			{
				m_snsProviderNoAuth.shutdown();
				m_snsProviderNoAuth = null;
			}

			// Release Facebook provider.
			if (m_snsProviderFacebook != null)
			{
				m_snsProviderFacebook.shutdown();
				m_snsProviderFacebook = null;
			}

			// Release Twitter provider.
			if (m_snsProviderTwitter != null)
			{
				m_snsProviderTwitter.shutdown();
				m_snsProviderTwitter = null;
			}

			// Release Instagram provider.
			if (m_snsProviderInstagram != null)
			{
				m_snsProviderInstagram.shutdown();
				m_snsProviderInstagram = null;
			}
		}

		// Internal Methods.
		private Sns getSnsProvider() 
		{
			Sns snsProvider = null;
			if (m_snsProviderType == SnsType.SNS_NO_AUTH)
			{
				snsProvider = m_snsProviderNoAuth;
			}
			else if (m_snsProviderType == SnsType.SNS_FACEBOOK)
			{
				snsProvider = m_snsProviderFacebook;
			}
			else if (m_snsProviderType == SnsType.SNS_TWITTER)
			{
				snsProvider = m_snsProviderTwitter;
			}
			else if (m_snsProviderType == SnsType.SNS_INSTAGRAM)
			{
				snsProvider = m_snsProviderInstagram;
			}

			return snsProvider;
		}
	}
}
