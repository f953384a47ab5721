// Stands in for the Gaia web server's back-office data: what the maker sets (news, update, keys, shop, vouchers).
using System.Collections.Generic;

namespace GaiaServer
{
	public class ServerData
	{
		public string newsMessage = "";
		// An update is offered when updateLink is set and the client's version code is below latestVersion.
		public string updateLink = "";
		public string updateDescription = "";
		public int latestVersion;
		public string flurryKey = "";
		public Dictionary<string, string> appKeys = new Dictionary<string, string> {
			{ "admob_banner_key", "" }, { "admob_interstitial", "" }, { "admob_video_key", "" },
			{ "adfurikun_banner", "" }, { "adfurikun_interstitial", "" }, { "adfurikun_video", "" },
			{ "fb_app_id", "" }, { "fb_app_secret", "" } };
		public List<Item> items = new List<Item>();
		// Voucher code to "type|amount".
		public Dictionary<string, string> vouchers = new Dictionary<string, string>();
		public List<Invitable> invitables = new List<Invitable>();

		public class Item { public int id; public string name = ""; public string price = ""; }
		public class Invitable { public string name = ""; public string token = ""; public string picture = ""; public string id = ""; }
	}
}
