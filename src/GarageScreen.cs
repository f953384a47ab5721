/// <summary>
/// The sliding menu's garage tabs.
/// </summary>
public static class GarageScreen
{
	/// <summary>
	/// Each value is the tab's index in SlidingMenu; tab 0 is the shop.
	/// </summary>
	public enum Screens
	{
		SHOP = 0,
		MISSION,
		UPGRADE,
		EXTRAS
	}
}
