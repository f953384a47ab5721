using UnityEngine;
#if !UNITY_EDITOR  &&	(UNITY_ANDROID	||	UNITY_IOS)
using Prime31;
using UnityEngine.UI;
#endif

namespace Tools.Advertisement
{
	public static class AdAdmobConstants
	{
		public const string DEBUG_MODE_BOOL			= "DEBUG_MODE_BOOL";
		public const string TEST_DEVICES_STR_ARRAY	= "TEST_DEVICES_STR_ARRAY";
		public const string ANDROID_BANNER_ID_STR	= "ANDROID_BANNER_ID_STR";
		public const string ANDROID_INTERSTITIAL_ID_STR = "ANDROID_INTERSTITIAL_ID_STR";
		public const string ANDROID_REWARD_BASE_ID_STR = "ANDROID_REWARD_BASE_ID_STR";
		public const string IOS_BANNER_ID_STR			= "IOS_BANNER_ID_STR";
		public const string IOS_INTERSTITIAL_ID_STR		= "IOS_INTERSTITIAL_ID_STR";
		public const string IOS_REWARD_BASE_ID_STR = "IOS_REWARD_BASE_ID_STR";
        public const string BANNER_TYPE_INT				= "BANNER_TYPE_INT";
		public const string BANNER_LOCATION_INT			= "BANNER_LOCATION_INT";
		public const string ANDROID_FLURRY_KEY			= "ANDROID_FLURRY_KEY";
	}

}
