/*
 * Static entry point that forwards every call unchanged to the SnsBridge instance captured in the
 * static constructor. The static constructor runs before the first member access, so each method
 * reaches the same bridge without another lookup. Which network handles a call is decided by the
 * bridge, for example after setProvider or the typed initialize.
 */
using System;
using UnityEngine;

namespace Tools.SNS
{
	public static class SnsManager
	{
		private static SnsBridge s_instance;

		static SnsManager()
		{
			if (null == s_instance)
			{
				s_instance = SnsBridge.instance;
			}
		}

		public static void initialize(Tools.Utils.Parameters p_args)
		{
			s_instance.initialize(p_args);
		}

		/// <summary>
		/// Passes the chosen provider type to the bridge along with the arguments. The other
		/// overload leaves that choice to the bridge.
		/// </summary>
		public static void initialize(SnsType p_type, Tools.Utils.Parameters p_args)
		{
			s_instance.initialize(p_type, p_args);
		}

		public static void setProvider(SnsType p_type)
		{
			s_instance.setSnsProvider(p_type);
		}

		public static void login()
		{
			s_instance.login();
		}

		public static void postImage(string p_subject, string p_imagePath, bool p_useNativeIntent = false)
		{
			s_instance.postImage(p_subject, p_imagePath, p_useNativeIntent);
		}

		public static void postImage(string p_subject, Texture2D p_texture, bool p_useNativeIntent = false)
		{
			s_instance.postImage(p_subject, p_texture, p_useNativeIntent);
		}

		public static void postMessage(string p_message, bool p_useNativeIntent = false)
		{
			s_instance.postMessage(p_message, p_useNativeIntent);
		}

		public static void postFeedShare(string p_subject, string p_caption, string p_description, string p_url, string p_imgSrc, bool p_useNativeIntent = false)
		{
			s_instance.postFeedShare(p_subject, p_caption, p_description, p_url, p_imgSrc, p_useNativeIntent);
		}

		public static void logout()
		{
			s_instance.logout();
		}

		public static bool isLoggedIn()
		{
			return s_instance.isLoggedIn();
		}

		public static SnsUserData getUserData()
		{
			return s_instance.getUserData();
		}

		public static void registerCallback(SnsEventId p_eventId, Action p_callback)
		{
			s_instance.registerCallback(p_eventId, p_callback);
		}

		public static void shutdown()
		{
			s_instance.shutdown();
		}
	}
}
