using UnityEngine;
#if !UNITY_EDITOR && (UNITY_ANDROID || UNITY_IOS)
using Furikun;
#endif

namespace Tools.Advertisement
{
	public static class AdFurikunConstants
	{
		public const string DEBUG_MODE_BOOL			= "DEBUG_MODE_BOOL";

		public const string BANNER_ADS_ARRAY		= "BANNER_ADS_ARRAY";
		public const string INTERSTITIAL_ADS_ARRAY	= "INTERSTITIAL_ADS_ARRAY";
		public const string WALL_ADS_ARRAY			= "WALL_ADS_ARRAY";
	}
}
