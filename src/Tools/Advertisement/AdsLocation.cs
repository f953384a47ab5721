namespace Tools.Advertisement
{
	/// <summary>
	/// Banner position. Values follow Prime31 AdMobLocation, because they are cast by value between
	/// them (BottomCenter is 5, the AdMob default).
	/// </summary>
	public enum AdsLocation
	{
		BottomCenter = 5
	}
}
