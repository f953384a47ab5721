// Stands in for the native Gaia library (com.ixrovan.gaia, the Android side): the pipe-joined service calls, its statics and its messages to Unity.
using System;
using System.Collections.Generic;
using System.Net.Http;
using UnityEngine;

namespace com.ixrovan.gaia
{
	public class GaiaPlugin
	{
		public const string DEFAULT_SERVER_URL = "http://127.0.0.1:8787/";

		public string deviceId;
		public string appId = "com.ixrovan.gaia.game";
		public int versionCode = 1;
		// setVarValue slots: 0 session key, 1 Facebook id, 2 gaia key, 3 Flurry key, 4 app keys.
		public readonly Dictionary<string, string> vars = new Dictionary<string, string>();
		public string flurryKey;
		// Events handed over by service 100 ("name|args" each), kept for the analytics upload.
		public readonly List<string> events = new List<string>();
		public readonly Dictionary<int, (string message, int minutes)> notifications = new Dictionary<int, (string, int)>();
		public readonly List<int> cancelledNotifications = new List<int>();
		public bool notificationsEnabled = true;

		string m_gameObject = "Gaia";
		static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

		public GaiaPlugin(string p_deviceId = null)
		{
			deviceId = p_deviceId ?? "device-" + Environment.MachineName;
		}

		public void initialize(string p_gameObject)
		{
			m_gameObject = p_gameObject;
		}

		public void setVarValue(string p_index, string p_value)
		{
			vars[p_index] = p_value;
		}

		public void startFlurry(string p_key)
		{
			flurryKey = p_key;
		}

		public string getVersionCode()
		{
			return versionCode.ToString();
		}

		public string getDeviceId()
		{
			return deviceId;
		}

		// Service code first, then its arguments, all joined by "|".
		public string callService(string p_args)
		{
			string[] args = p_args.Split('|');
			string rest = p_args.Length > args[0].Length ? p_args.Substring(args[0].Length + 1) : "";
			switch(args[0])
			{
				case "26":
					return appId;
				case "60":
					return request("hesperia/1", rest);
				case "61":
					Engine.UnitySendMessage(m_gameObject, "receiveNativeMessage", "00061" + request("hesperia/2", null));
					return "1";
				case "70":
					return request("ricah/3", rest);
				case "81":
					// Billing is not available here: every purchase ends unpaid (2 = PURCHASE_FAILED).
					Engine.UnitySendMessage(m_gameObject, "setPurchaseStatus", "2");
					return "1";
				case "100":
					events.AddRange(rest.Split(';'));
					Console.WriteLine("[gaia native] events: " + rest);
					return "1";
				case "120":
					if(notificationsEnabled)
					{
						notifications[int.Parse(args[1])] = (args[2], int.Parse(args[3]));
						Console.WriteLine("[gaia native] notification " + args[1] + " in " + args[3] + " min: " + args[2]);
					}
					return "1";
				case "121":
					notifications.Remove(int.Parse(args[1]));
					cancelledNotifications.Add(int.Parse(args[1]));
					Console.WriteLine("[gaia native] notification " + args[1] + " cancelled");
					return "1";
				case "122":
					notificationsEnabled = args[1] == "1";
					return "1";
				case "1000":
					Application.OpenURL(rest);
					return "1";
			}
			// 62-66 (DLC and update downloads): nothing to download here.
			return "";
		}

		string request(string p_path, string p_body)
		{
			string url = Environment.GetEnvironmentVariable("GAIA_SERVER_URL");
			url = (string.IsNullOrEmpty(url) ? DEFAULT_SERVER_URL : url.TrimEnd('/') + "/") + p_path + "?key=" + Uri.EscapeDataString(vars.GetValueOrDefault("0", ""));
			try
			{
				var reply = p_body == null ? s_http.GetAsync(url).GetAwaiter().GetResult() : s_http.PostAsync(url, new StringContent(p_body)).GetAwaiter().GetResult();
				return reply.Content.ReadAsStringAsync().GetAwaiter().GetResult();
			}
			catch(Exception)
			{
				return "-1";
			}
		}
	}
}
