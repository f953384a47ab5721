using UnityEngine;
using Prime31;

namespace Tools.Advertisement
{
    public enum AdsBannerType
    {
		/// <summary>
		/// Order must stay equal to Prime31 AdMobBanner, because values are cast by position
		/// between them.
		/// </summary>
		Phone_320x50,  // 320 x 50
		Tablet_300x250,  // 300 x 250
		Tablet_468x60,  // 468 x 60
		Tablet_728x90,  // 728 x 90
		SmartBanner   // 画面サイズに合わせた一番良いものをサーバーから取得
    }
}
