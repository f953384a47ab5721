using UnityEngine;
#if !UNITY_EDITOR && ( UNITY_ANDROID || UNITY_IOS )
using ChartboostSDK;
#endif

namespace Tools.Advertisement
{
	/// <summary>
	/// チャートブーストコンストサンプル
	/// </summary>
	public static class AdChartboostConstants
	{
		public const string DEBUG_MODE_BOOL					= "DEBUG_MODE_BOOL";
		public const string ANDROID_APP_ID_STR				= "ANDROID_APP_ID_STR";
		public const string ANDROID_APP_SIGNATURE_STR		= "ANDROID_APP_SIGNATURE_STR";
		public const string IOS_APP_ID_STR					= "IOS_APP_ID_STR";
		public const string IOS_APP_SIGNATURE_STR			= "IOS_APP_SIGNATURE_STR";

		public const string VIDEO_LOCATION_STR				= "VIDEO_LOCATION_STR";
		public const string INTERSTITIAL_LOCATION_STR	= "INTERSTITIAL_LOCATION_STR";
	}
}
