/*
 * Numbers video, interstitial, then banner ad events.
 */
using UnityEngine;

namespace Tools.Advertisement
{
    public enum AdsEventIds
    {
		/// <summary>
		/// Starts at 1, so default 0 matches no event.
		/// </summary>
		ON_VIDEO_FINISHED = 1,
		ON_VIDEO_SKIPPED = 2,
		ON_VIDEO_FAILED = 3,
		ON_VIDEO_CONTINUE = 4,
		ON_INTERSTITIAL_FINISHED = 5,
		ON_INTERSTITIAL_FAILED = 6,
		ON_INTERSTITIAL_CONTINUE = 7,
		ON_BANNER_LOAD_SUCCESS = 8,
		ON_BANNER_LOAD_FAILED = 9,
    }
}
