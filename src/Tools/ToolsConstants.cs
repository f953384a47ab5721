namespace Tools
{
/// <summary>
/// These strings are scripting define symbols. Code wrapped in #if with the same name compiles only
/// when that symbol is set for the build, so each value must match the #if text exactly.
/// </summary>
public class ToolsConstants{
		#region Define Constants
		/// <summary>
		/// Define symbol for the Unity ads service
		/// </summary>
		public const string SYM_ADS_UNITY = "TOOLS_ADS_UNITY";
		/// <summary>
		/// Define symbol for the Chartboost ads service
		/// </summary>
		public const string SYM_ADS_CHARTBOOST = "TOOLS_ADS_CHARTBOOST";
		/// <summary>
		/// Define symbol for the AdMob ads service
		/// </summary>
		public const string SYM_ADS_ADMOB = "TOOLS_ADS_ADMOB";
		/// <summary>
		/// Define symbol for the Furikun ads service
		/// </summary>
		public const string SYM_ADS_FURIKUN = "TOOLS_ADS_FURIKUN";
		/// <summary>
		/// Define symbol for the Flurry tracking service
		/// </summary>
		public const string SYM_TRACKING_FLURRY = "TOOLS_TRACKING_FLURRY";
		
		/// <summary>
		/// Define symbol for the Google Play leaderboard service
		/// </summary>
		public const string SYM_LEADERBOARD_GOOGLEPLAY = "TOOLS_LEADERBOARD_GOOGLEPLAY";
		
		/// <summary>
		/// Define symbol for the Facebook SNS service
		/// </summary>
		public const string SYM_SNS_FACEBOOK = "TOOLS_SNS_FACEBOOK";
		/// <summary>
		/// Define symbol for the Twitter SNS service
		/// </summary>
		public const string SYM_SNS_TWITTER= "TOOLS_SNS_TWITTER";
		/// <summary>
		/// Define symbol for the Instagram SNS service
		/// </summary>
		public const string SYM_SNS_INSTAGRAM = "TOOLS_SNS_INSTAGRAM";
		#endregion
	}
}
