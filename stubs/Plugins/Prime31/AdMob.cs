// Stand-in for Prime31's AdMob (Android/iOS combo): banner, interstitial and rewarded ads. A
// request is answered by its received event after a moment of game time (failed for an empty unit
// id or no network); a shown ad is printed and ends after a moment with its closing event.
using System;
using UnityEngine;

namespace Prime31
{
    public static class AdMob
    {
        private const float FetchSeconds = 0.5f;
        private const float ShowSeconds = 1.5f;

        public static event Action receivedAdEvent;
        public static event Action<string> failedToReceiveAdEvent;
        public static event Action interstitialReceivedAdEvent;
        public static event Action<string> interstitialFailedToReceiveAdEvent;
        public static event Action rewardBasedAdReceivedEvent;
        public static event Action<string> rewardBasedAdFailedEvent;
        public static event Action<string, float> rewardBasedAdRewardedUserEvent;

        private static string s_bannerUnitId;
        private static bool s_bannerHidden;
        private static bool s_interstitialReady;
        private static bool s_rewardedReady;
        private static string[] s_testDevices;

        public static void setTestDevices(string[] testDevices)
        {
            s_testDevices = testDevices;
        }

        public static void createBanner(string iosAdUnitId, string androidAdUnitId, AdMobBanner type, AdMobLocation placement)
        {
            s_bannerUnitId = unitId(androidAdUnitId, iosAdUnitId);
            s_bannerHidden = false;
            // The banner is only logged here and never drawn; the plugin shows a native banner
            // view over the game.
            Debug.Log("[AdMob] banner " + type + " at " + placement + " for unit " + s_bannerUnitId);
            refreshBanner();
        }

        internal static void refreshBanner()
        {
            if (s_bannerUnitId == null)
                return;
            string error = fetchError(s_bannerUnitId);
            PluginDelay.after(FetchSeconds, () =>
            {
                if (error == null) { if (receivedAdEvent != null) receivedAdEvent(); }
                else if (failedToReceiveAdEvent != null) failedToReceiveAdEvent(error);
            });
        }

        public static void hideBanner(bool shouldHide)
        {
            if (s_bannerUnitId == null || s_bannerHidden == shouldHide)
                return;
            s_bannerHidden = shouldHide;
            Debug.Log("[AdMob] banner " + (shouldHide ? "hidden" : "shown"));
        }

        public static void destroyBanner()
        {
            s_bannerUnitId = null;
        }

        public static void requestInterstital(string androidAdUnitId, string iosAdUnitId)
        {
            string error = fetchError(unitId(androidAdUnitId, iosAdUnitId));
            PluginDelay.after(FetchSeconds, () =>
            {
                s_interstitialReady = error == null;
                if (error == null) { if (interstitialReceivedAdEvent != null) interstitialReceivedAdEvent(); }
                else if (interstitialFailedToReceiveAdEvent != null) interstitialFailedToReceiveAdEvent(error);
            });
        }

        public static bool isInterstitalReady()
        {
            return s_interstitialReady;
        }

        public static void displayInterstital()
        {
            if (!isInterstitalReady())
                return;
            s_interstitialReady = false;
            Debug.Log("[AdMob] showing interstitial" + testNote());
            PluginDelay.after(ShowSeconds, AdMobAndroidManager.raiseInterstitialDismissing);
        }

        public static void requestRewardBasedAd(string androidAdUnitId, string iosAdUnitId)
        {
            string error = fetchError(unitId(androidAdUnitId, iosAdUnitId));
            PluginDelay.after(FetchSeconds, () =>
            {
                s_rewardedReady = error == null;
                if (error == null) { if (rewardBasedAdReceivedEvent != null) rewardBasedAdReceivedEvent(); }
                else if (rewardBasedAdFailedEvent != null) rewardBasedAdFailedEvent(error);
            });
        }

        public static void showRewardBasedAd()
        {
            if (!s_rewardedReady)
            {
                Debug.Log("[AdMob] no rewarded ad loaded");
                return;
            }
            s_rewardedReady = false;
            Debug.Log("[AdMob] showing rewarded ad" + testNote());
            PluginDelay.after(ShowSeconds, () =>
            {
                // The reward type and amount are fixed at "reward" and 1 here, whereas with the
                // real SDK they come from the ad unit's settings.
                if (rewardBasedAdRewardedUserEvent != null)
                    rewardBasedAdRewardedUserEvent("reward", 1f);
            });
        }

        private static string unitId(string androidAdUnitId, string iosAdUnitId)
        {
            return string.IsNullOrEmpty(androidAdUnitId) ? iosAdUnitId : androidAdUnitId;
        }

        private static string fetchError(string adUnitId)
        {
            // Only an empty unit id or no network fail a request here; the real SDK can also fail
            // for other reasons, such as no ad to fill, and its error texts differ.
            if (string.IsNullOrEmpty(adUnitId))
                return "Invalid ad unit id";
            if (Application.internetReachability == NetworkReachability.NotReachable)
                return "Network Error";
            return null;
        }

        private static string testNote()
        {
            return s_testDevices != null && s_testDevices.Length > 0 ? " (test devices: " + string.Join(",", s_testDevices) + ")" : "";
        }
    }
}
