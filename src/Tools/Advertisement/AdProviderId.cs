using UnityEngine;

namespace Tools.Advertisement
{
    public enum AdProviderId
    {
		/// <summary>
		/// Numbering starts at 1, so a default zero value matches no provider.
		/// </summary>
		AD_PROVIDER_UNITYADS = 1,	// unity ads
		AD_PROVIDER_CHARTBOOST = 2,	// ChartBoost
		AD_PROVIDER_FURIKUN = 3,	// furikun
		AD_PROVIDER_ADMOB = 4  // Google Adomb
	}
}
