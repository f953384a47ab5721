// Stand-in for Prime31's AdMobAndroidManager: the Android event manager; only the interstitial
// dismiss event is used.
using System;

namespace Prime31
{
    public class AdMobAndroidManager : AbstractManager
    {
        public static event Action interstitialDismissingScreenEvent;

        internal static void raiseInterstitialDismissing()
        {
            if (interstitialDismissingScreenEvent != null)
                interstitialDismissingScreenEvent();
        }
    }
}
