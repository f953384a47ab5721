/*
 * Static share helpers grouped by service. The direct methods call the Facebook, Twitter and
 * Instagram plugin singletons at once, with no login, platform or network checks of their own;
 * SnsFacebook runs those checks before calling in. The intent methods open Android share sheets or
 * mail through MSPAndroidSocialGate, using a package name filter to pick the target app, and do
 * nothing on any other platform. The Google Plus helpers go through AN_SocialSharingProxy and send
 * images as base64 PNG text.
 */
using System;
using Tools.Utils;
using UnityEngine;

namespace Tools.SNS
{
	public static class SnsShare
	{
		static SnsShare()
		{
		}

		///////////////////////////////////////////////////////////////
		// FACEBOOK
		///////////////////////////////////////////////////////////////
		public static void facebookDirectMessage(string p_message)
		{
			SA_Singleton<SPFacebook>.Instance.PostText(p_message);
		}

		public static void facebookDirectImage(string p_message, Texture2D p_texture)
		{
			SA_Singleton<SPFacebook>.Instance.PostImage(p_message, p_texture);
		}

		public static void facebookIntentMessage(string p_message)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				// The third argument is a package name filter, here picking the Facebook app.
				// mediaIntentMessage makes the same call with a filter chosen by the caller, empty
				// by default.
				MSPAndroidSocialGate.StartShareIntent("Share", p_message, "facebook.katana");
			}
		}

		public static void facebookIntentImage(string p_message, Texture2D p_texture)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				MSPAndroidSocialGate.StartShareIntent("Share", p_message, p_texture, "facebook.katana");
			}
		}
		
		public static void facebookFeedShare(string p_subject, string p_caption, string p_description, string p_url, string p_imgSrc)
		{
			// Maps the arguments into FeedShare's positional slots, with p_url second and
			// p_subject third. The first slot and the last three slots get empty strings.
			SA_Singleton<SPFacebook>.Instance.FeedShare(string.Empty, p_url, p_subject, p_caption, p_description, p_imgSrc, string.Empty, string.Empty, string.Empty);
		}

		///////////////////////////////////////////////////////////////
		// TWITTER
		///////////////////////////////////////////////////////////////
		public static void twitterDirectMessage(string p_message)
		{
			SA_Singleton<SPTwitter>.Instance.Post(p_message);
		}

		public static void twitterDirectImage(string p_message, Texture2D p_texture)
		{
			SA_Singleton<SPTwitter>.Instance.Post(p_message, p_texture);
		}

		public static void twitterAuthenticatedMessage(string p_message)
		{
			// Same as twitterDirectMessage, but goes through the plugin's PostWithAuthCheck
			// instead of Post.
			SA_Singleton<SPTwitter>.Instance.PostWithAuthCheck(p_message);
		}

		public static void twitterAuthenticatedImage(string p_message, Texture2D p_texture)
		{
			SA_Singleton<SPTwitter>.Instance.PostWithAuthCheck(p_message, p_texture);
		}

		public static void twitterIntentMessage(string p_message)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				MSPAndroidSocialGate.StartShareIntent("Share", p_message, "twitter");
			}
		}

		public static void twitterIntentImage(string p_message, Texture2D p_texture)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				MSPAndroidSocialGate.StartShareIntent("Share", p_message, p_texture, "twitter");
			}
		}

		///////////////////////////////////////////////////////////////
		// INSTAGRAM
		///////////////////////////////////////////////////////////////
		public static void instagramDirectImage(string p_message, Texture2D p_texture, Action<InstagramPostResult> onPostComplete = null)
		{
			// The plugin takes the texture first and then the message, the reverse of this
			// method's parameters.
			SA_Singleton<SPInstagram>.Instance.Share(p_texture, p_message);
		}

		public static void instagramIntentImage(string p_message, Texture2D p_texture)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				MSPAndroidSocialGate.StartShareIntent("Share", p_message, p_texture, "instagram");
			}
		}
		
		///////////////////////////////////////////////////////////////
		// MAIL
		///////////////////////////////////////////////////////////////
		public static void mailIntentMessage(string p_subject, string p_body, string p_recipients)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				// SendMail takes the body before the subject, the reverse of this method's
				// parameter order. p_recipients is passed through as one string.
				MSPAndroidSocialGate.SendMail("Send Mail", p_body, p_subject, p_recipients);
			}
		}

		public static void mailIntentImage(string p_subject, string p_body, string p_recipients, Texture2D p_texture)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				MSPAndroidSocialGate.SendMail("Send Mail", p_body, p_subject, p_recipients, p_texture);
			}
		}

		///////////////////////////////////////////////////////////////
		// MISC
		///////////////////////////////////////////////////////////////
		public static void mediaIntentMessage(string p_intentCaption, string p_message, string p_packageNameFilter = "")
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				MSPAndroidSocialGate.StartShareIntent(p_intentCaption, p_message, p_packageNameFilter);
			}
		}

		public static void mediaIntentImage(string p_intentCaption, string p_message, Texture2D p_texture, string p_packageNameFilter = "")
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				MSPAndroidSocialGate.StartShareIntent(p_intentCaption, p_message, p_texture, p_packageNameFilter);
			}
		}

		[Obsolete("This was not used/showcased to the MobileSocialPlugin itself")]
		public static void googlePlusDirectMessage(string p_message)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				AN_SocialSharingProxy.GooglePlusShare(p_message);
			}
		}

		[Obsolete("This was not used/showcased to the MobileSocialPlugin itself")]
		public static void googlePlusDirectImage(string p_message, params Texture2D[] p_textures)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				// The ToolsUtils helper turns each texture into a base64 PNG string, giving one
				// string per texture.
				string[] pictures = ToolsUtils.convertPNGTobase64Strings(p_textures);
				AN_SocialSharingProxy.GooglePlusShare(p_message, pictures);
			}
		}

		public static void googlePlusIntentMessage(string p_message)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				// An empty string fills the picture slot for a text-only share.
				AN_SocialSharingProxy.StartGooglePlusShareIntent(p_message, string.Empty);
			}
		}

		public static void googlePlusIntentImage(string p_message, Texture2D p_texture)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				// Encodes the texture to PNG bytes and then to base64 text, the form the proxy's
				// picture argument takes here.
				byte[] bytes = p_texture.EncodeToPNG();
				string picture = Convert.ToBase64String(bytes);
				AN_SocialSharingProxy.StartGooglePlusShareIntent(p_message, picture);
			}
		}
	}
}
