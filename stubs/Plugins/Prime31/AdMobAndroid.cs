// Stand-in for Prime31's AdMobAndroid: the Android-only call to refresh the banner.
namespace Prime31
{
    public static class AdMobAndroid
    {
        public static void refreshAd()
        {
            AdMob.refreshBanner();
        }
    }
}
