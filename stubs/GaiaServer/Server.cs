// Stands in for the maker's Gaia web server: janus, agon, hephaestus, hesperia and ricah over HTTP on 127.0.0.1.
// Request: GET|POST <base><service>/<request>?key=<session key>&flags=<flags> (a POST body replaces flags).
// GET <base><facebook id>/picture (Facebook's picture host, which WWW sends here) answers a small plain PNG.
// What it keeps between launches (all but sessions) is in one JSON file: GAIA_SERVER_STATE, else gaia-server.json beside the save folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;
using UnityEngine;

namespace GaiaServer
{
	public class Server
	{
		public const int DEFAULT_PORT = 8787;
		public const string URL_VAR = "GAIA_SERVER_URL";
		public const string DATA_VAR = "GAIA_SERVER_DATA";
		public const string STATE_VAR = "GAIA_SERVER_STATE";
		const string STATE_FILE = "gaia-server.json";
		const int PICTURE_SIZE = 8;

		static readonly JsonSerializerOptions s_json = new JsonSerializerOptions { IncludeFields = true };
		static readonly byte[] s_picture = ImageCodec.encodePng(PICTURE_SIZE, PICTURE_SIZE, Enumerable.Repeat(new Color32(128, 128, 128, 255), PICTURE_SIZE * PICTURE_SIZE).ToArray());

		// XML replies start with a declaration: the module parsers read past the first node before they look for their element.
		const string XML_DECLARATION = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";

		public ServerData data = new ServerData();
		public Func<DateTime> clock = () => DateTime.UtcNow;

		HttpListener m_listener;
		readonly object m_lock = new object();
		readonly Dictionary<string, string> m_sessions = new Dictionary<string, string>();			// session key -> device
		State m_state = new State();
		string m_stateFile;
		string m_stateWritten;

		public class State
		{
			public Dictionary<string, string> facebookOf = new Dictionary<string, string>();		// device -> fb id
			public Dictionary<string, string> facebookNames = new Dictionary<string, string>();	// fb id -> name
			public Dictionary<string, long[]> logins = new Dictionary<string, long[]>();			// device -> consecutive, last, previous
			public Dictionary<string, Dictionary<string, long>> scores = new Dictionary<string, Dictionary<string, long>>();
			public Dictionary<string, string> saves = new Dictionary<string, string>();			// account -> cloud save
			public HashSet<string> claimed = new HashSet<string>();
		}

		public string url { get; private set; }

		// Starts on GAIA_SERVER_URL (default http://127.0.0.1:8787/), with the data file named by GAIA_SERVER_DATA if any
		// and the state its file holds.
		public static Server startDefault()
		{
			var server = new Server();
			string file = Environment.GetEnvironmentVariable(DATA_VAR);
			if(!string.IsNullOrEmpty(file))
			{
				server.data = JsonSerializer.Deserialize<ServerData>(File.ReadAllText(file), s_json);
			}
			server.m_stateFile = Environment.GetEnvironmentVariable(STATE_VAR);
			if(string.IsNullOrEmpty(server.m_stateFile))
			{
				server.m_stateFile = Path.Combine(Path.GetDirectoryName(Application.persistentDataPath.TrimEnd('/')), STATE_FILE);
			}
			if(File.Exists(server.m_stateFile))
			{
				server.m_stateWritten = File.ReadAllText(server.m_stateFile);
				server.m_state = JsonSerializer.Deserialize<State>(server.m_stateWritten, s_json);
			}
			string envUrl = Environment.GetEnvironmentVariable(URL_VAR);
			server.startAt(string.IsNullOrEmpty(envUrl) ? "http://127.0.0.1:" + DEFAULT_PORT + "/" : envUrl);
			return server;
		}

		public void start(int p_port)
		{
			startAt("http://127.0.0.1:" + p_port + "/");
		}

		void startAt(string p_url)
		{
			url = p_url.EndsWith("/") ? p_url : p_url + "/";
			m_listener = new HttpListener();
			m_listener.Prefixes.Add(url);
			m_listener.Start();
			Task.Run(listen);
		}

		public void stop()
		{
			m_listener?.Close();
			m_listener = null;
		}

		async Task listen()
		{
			var listener = m_listener;
			while(listener.IsListening)
			{
				HttpListenerContext context;
				try { context = await listener.GetContextAsync(); }
				catch(Exception) { return; }
				string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
				string[] path = context.Request.Url.AbsolutePath.Substring(new Uri(url).AbsolutePath.Length).Split('/');
				var query = HttpUtility.ParseQueryString(context.Request.Url.Query);
				if(path.Length == 2 && path[1] == "picture")
				{
					context.Response.ContentType = "image/png";
					context.Response.OutputStream.Write(s_picture, 0, s_picture.Length);
					context.Response.Close();
					continue;
				}
				string reply;
				lock(m_lock)
				{
					reply = path.Length < 2 ? "-1" : answer(path[0], path[1], query["key"] ?? "", body.Length > 0 ? body : query["flags"] ?? "");
					saveState();
				}
				byte[] bytes = Encoding.UTF8.GetBytes(reply.StartsWith("<") ? XML_DECLARATION + reply : reply);
				context.Response.ContentType = "text/plain; charset=utf-8";
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
		}

		// Writes the state when a request changed it, through a file of its own that then takes the state file's name,
		// so no reader sees half of it.
		void saveState()
		{
			string json = JsonSerializer.Serialize(m_state, s_json);
			if(json == m_stateWritten) return;
			string temp = m_stateFile + "." + Guid.NewGuid().ToString("N");
			File.WriteAllText(temp, json);
			File.Move(temp, m_stateFile, true);
			m_stateWritten = json;
		}

		long unixSeconds() { return (long)(clock() - DateTime.UnixEpoch).TotalSeconds; }

		string account(string p_device)
		{
			return m_state.facebookOf.TryGetValue(p_device, out string fb) ? "fb:" + fb : "device:" + p_device;
		}

		string answer(string p_service, string p_request, string p_key, string p_flags)
		{
			string[] flags = p_flags.Split('|');
			if(p_service == "janus" && p_request == "0")
			{
				return login(flags[0]);
			}
			if(p_service == "janus" && p_request == "7")
			{
				// Server time in 1/10000 s since the Unix epoch; it needs no session.
				return ((clock() - DateTime.UnixEpoch).Ticks / 1000).ToString();
			}
			if(!m_sessions.TryGetValue(p_key, out string device))
			{
				return "-300";
			}
			switch(p_service + "/" + p_request)
			{
				case "janus/1":
					if(flags.Length < 3 || flags[0].Length == 0) return "-1";
					m_state.facebookOf[device] = flags[0];
					m_state.facebookNames[flags[0]] = Uri.UnescapeDataString(flags[2]);
					m_sessions.Remove(p_key);
					return newSession(device);
				case "janus/2":
					long[] login = m_state.logins[device];
					return "<session device=\"" + SecurityElement.Escape(device) + "\" consecutive=\"" + login[0] + "\" last=\"" + login[2] + "\"/>";
				case "janus/6":
					var fields = new List<string> { Guid.NewGuid().ToString("N"), data.flurryKey, "" };
					foreach(var pair in data.appKeys) { fields.Add(pair.Key); fields.Add(pair.Value); }
					fields[2] = fields.Count.ToString();
					return string.Join("|", fields);
				case "agon/0":
					return submitScore(account(device), flags);
				case "agon/1":
				case "agon/2":
					return scores(account(device), flags, p_request == "2");
				case "hephaestus/1":
					var invitables = new StringBuilder("<invitables>");
					// Sent with bare "&" in the picture links: Hephaestus escapes them before parsing.
					foreach(var friend in data.invitables.Take(int.TryParse(flags[0], out int count) ? count : 0))
					{
						invitables.Append("<invitable name=\"" + friend.name + "\" token=\"" + friend.token + "\" pic_square=\"" + friend.picture + "\" id=\"" + friend.id + "\"/>");
					}
					return invitables.Append("</invitables>").ToString();
				case "hesperia/1":
					m_state.saves[account(device)] = p_flags;
					return "1";
				case "hesperia/2":
					return m_state.saves.TryGetValue(account(device), out string save) ? save : "a";
				case "hesperia/4":
					bool update = data.updateLink.Length > 0 && int.TryParse(flags[0], out int version) && version < data.latestVersion;
					// Sent with bare "&": Hesperia escapes the version reply before parsing.
					return "<update_details desc=\"" + (update ? data.updateDescription : "") + "\" link=\"" + (update ? data.updateLink : "") + "\"/>";
				case "hesperia/5":
					// Sent with bare "&", as the version reply: Hesperia escapes it before parsing.
					return "<news_detail message=\"" + data.newsMessage + "\"/>";
				case "ricah/0":
					var items = new StringBuilder("<items>");
					foreach(var item in data.items)
					{
						items.Append("<item id=\"" + item.id + "\"><name>" + SecurityElement.Escape(item.name) + "</name><price>" + SecurityElement.Escape(item.price) + "</price></item>");
					}
					return items.Append("</items>").ToString();
				case "ricah/3":
					if(!data.vouchers.TryGetValue(p_flags, out string prize) || !m_state.claimed.Add(account(device) + "|" + p_flags)) return "-1";
					return "1|" + prize;
			}
			return "-1";
		}

		string login(string p_device)
		{
			if(p_device.Length == 0) return "-1";
			long now = unixSeconds();
			if(!m_state.logins.TryGetValue(p_device, out long[] login))
			{
				m_state.logins[p_device] = new long[] { 1, now, 0 };
			}
			else
			{
				long days = now / 86400 - login[1] / 86400;
				login[0] = days == 0 ? login[0] : days == 1 ? login[0] + 1 : 1;
				login[2] = login[1];
				login[1] = now;
			}
			return newSession(p_device);
		}

		string newSession(string p_device)
		{
			string key = Guid.NewGuid().ToString("N");
			m_sessions[key] = p_device;
			return key;
		}

		string submitScore(string p_account, string[] p_flags)
		{
			if(p_flags.Length < 3 || !double.TryParse(p_flags[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double value)) return "-1";
			if(!m_state.scores.TryGetValue(p_flags[1], out var board))
			{
				m_state.scores[p_flags[1]] = board = new Dictionary<string, long>();
			}
			long score = (long)Math.Round(value);
			// "1" keeps the better score, "0" overwrites.
			if(p_flags[2] != "1" || !board.TryGetValue(p_account, out long kept) || score > kept)
			{
				board[p_account] = score;
			}
			return board[p_account].ToString();
		}

		// Flags: leaderboard|count|include user|order (1: ranks ascending, best score first; 0: the reverse).
		// An included user past the top takes the last row. Social lists hold the accounts linked to
		// Facebook (the stand-in knows no friend lists).
		string scores(string p_account, string[] p_flags, bool p_social)
		{
			if(p_flags.Length < 4 || !int.TryParse(p_flags[1], out int count)) return "-1";
			m_state.scores.TryGetValue(p_flags[0], out var board);
			var rows = (board ?? new Dictionary<string, long>()).Where(row => !p_social || row.Key.StartsWith("fb:"));
			var sorted = (p_flags[3] == "1" ? rows.OrderByDescending(row => row.Value) : rows.OrderBy(row => row.Value)).ToList();
			int rank = sorted.FindIndex(row => row.Key == p_account) + 1;
			var shown = sorted.Take(count).ToList();
			if(p_flags[2] == "1" && rank > count && count > 0)
			{
				shown[count - 1] = sorted[rank - 1];
			}
			var xml = new StringBuilder("<scores rank=\"" + rank + "\">");
			foreach(var row in shown)
			{
				string fb = row.Key.StartsWith("fb:") ? row.Key.Substring(3) : "";
				string name = SecurityElement.Escape(fb.Length > 0 && m_state.facebookNames.TryGetValue(fb, out string n) ? n : row.Key.Substring(row.Key.IndexOf(':') + 1));
				xml.Append(p_social
					? "<score name=\"" + name + "\" score=\"" + row.Value + "\"><first_name>" + name + "</first_name><picture>https://graph.facebook.com/" + fb + "/picture</picture></score>"
					: "<score name=\"" + name + "\" score=\"" + row.Value + "\" picture=\"" + fb + "\"></score>");
			}
			return xml.Append("</scores>").ToString();
		}
	}
}
