using UnityEngine;
using System;
using System.Collections;
using System.Net.Http;

// GaiaService: base of the Gaia modules. Requests to the Gaia server go over HTTP to
// <server>/<service>/<request>?key=<session key>&flags=<flags>, native calls go to the Gaia library,
// and replies leave through onRequestComplete.
public abstract class GaiaService : MonoBehaviour
{
	// Any reply starting with "-" is rejected by ErrorHandler.isResponseValid.
	public const string GAIA_WEB_ERROR = "-1000";
	public const string GAIA_JAVA_CLASS = "com.ixrovan.gaia.GaiaPlugin";
	// The server's base URL comes from this setting, else the default.
	public const string SERVER_URL_SETTING = "GAIA_SERVER_URL";
	public const string DEFAULT_SERVER_URL = "http://127.0.0.1:8787/";

	public event Action<string, string> onRequestComplete = delegate {};

	static HttpClient s_httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
	string m_urlResult = string.Empty;

	public string DeviceId
	{
		get { return androidCallStaticReturn("getDeviceId", new string[0]); }
	}

	public string AppId
	{
		get { return getAppId(); }
	}

	public virtual string getAppId()
	{
		return androidJavaCall("26|AppId");
	}

	protected void CallResponseCallback(string p_id, string p_result)
	{
		onRequestComplete(p_id, p_result);
	}

	public virtual void ProcessAsyncResult(string p_id, string p_result)
	{
		CallResponseCallback(p_id, p_result);
	}

	public IEnumerator DoHttpRequestAsync(GaiaParam p_param, string p_requestId, GaiaService p_owner)
	{
		WWW www = new WWW(getRequestUrl(p_param));
		yield return www;
		p_owner.ProcessAsyncResult(p_requestId, string.IsNullOrEmpty(www.error) ? www.text : GAIA_WEB_ERROR);
	}

	// Blocking request; the reply is read with getUrlResult.
	public void gaiaUrlCall(GaiaParam p_param)
	{
		try
		{
			m_urlResult = s_httpClient.GetStringAsync(getRequestUrl(p_param)).GetAwaiter().GetResult();
		}
		catch(Exception)
		{
			m_urlResult = GAIA_WEB_ERROR;
		}
	}

	public string getUrlResult()
	{
		return m_urlResult;
	}

	// Blocking native call: the service code and its arguments joined by "|".
	public string androidJavaCall(string p_pipeArgs)
	{
		return androidCallStaticReturn("callService", new string[] { p_pipeArgs });
	}

	public void androidCallStatic(string p_method, string[] p_args)
	{
		if(Application.platform != RuntimePlatform.Android) return;
		new AndroidJavaClass(GAIA_JAVA_CLASS).CallStatic(p_method, p_args);
	}

	// Off Android there is no native library and the reply is empty.
	public string androidCallStaticReturn(string p_method, string[] p_args)
	{
		if(Application.platform != RuntimePlatform.Android) return string.Empty;
		return new AndroidJavaClass(GAIA_JAVA_CLASS).CallStatic<string>(p_method, p_args);
	}

	// Tells the native library which GameObject receives its messages.
	public void androidJavaInitialize()
	{
		androidCallStatic("initialize", new string[] { gameObject.name });
	}

	static string getRequestUrl(GaiaParam p_param)
	{
		string server = Environment.GetEnvironmentVariable(SERVER_URL_SETTING);
		server = string.IsNullOrEmpty(server) ? DEFAULT_SERVER_URL : server.TrimEnd('/') + "/";
		return server + p_param.service + "/" + p_param.request + "?key=" + Uri.EscapeDataString(p_param.sessionKey ?? string.Empty) + "&flags=" + Uri.EscapeDataString(p_param.flags ?? string.Empty);
	}
}
