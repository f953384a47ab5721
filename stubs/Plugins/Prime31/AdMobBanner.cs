// Part of the Prime31 AdMob plugin stand-in (moved from the first commit unchanged): the banner types.
using UnityEngine;


namespace Prime31
{
    // The various sizes that the banner comes in.
    public enum AdMobBanner
    {
        /// <summary>
        /// Member order matches AdsBannerType, so a cast between the two enums keeps the same size.
        /// </summary>
        Phone_320x50,
        Tablet_300x250,
        Tablet_468x60,
        Tablet_728x90,
        SmartBanner
    }
}
