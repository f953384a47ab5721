/*
 * Shows a frame-rate and memory readout that survives scene loads. Each Update blends the latest
 * frame time into a running average and derives fps and milliseconds from it. It also tracks the
 * lowest fps and the highest milliseconds seen. Every m_updateInterval seconds printFps writes
 * these, plus heap, texture limit and app version, into one Text. resetCounters restores the min
 * and max so tracking starts over.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class FpsCounter : MonoBehaviour {

	private const string FPS_FORMAT = "Fps: {0, -2} Mem: {1}mb";
	private const string MIN_FPS_FORMAT = "Fps: {0, -2} Min: {1}";
	private const string RENDER_TIME_FORMAT = "ms: {0, -7} Max: {1}";
	private const string MEMORY_FORMAT = "Memory: {0} MB";
	private const string VERSION_FORMAT = "Ver: {0}";
	private const string MAX_TEXTURE_SIZE = "Max Texture size: {0}";

	/// <summary>
	/// Kept by the first Awake; later copies destroy their GameObject.
	/// </summary>
	public static FpsCounter s_instance = null;

	//how often the fps will get updated
	[SerializeField]
	private float m_updateInterval = 0.5f;

	//current fps
	private float m_fps = 60f;
	//minimum fps
	private float m_minFps = 60f;
	
	/// <summary>
	/// Smoothed frame time in seconds. It starts at 0, so the first frames read very high: 0.1 ×
	/// 0.016 = 0.0016 s gives 625 fps, shown as 99.
	/// </summary>
	private float m_deltaTime = 0.0f;
	private float m_ms;
	private float m_maxMs = 0f;

	private float m_updateTime = 0.0f;

	//display texts
	[SerializeField]
	private Text m_fpsText;

	private System.Text.StringBuilder m_fpsString;

	public void resetCounters()
	{
		m_minFps = 60f;
		m_maxMs = 0f;
		Log.info("clicked");
	}

	private void Awake() {

		if (null == s_instance) {
			s_instance = this;
			DontDestroyOnLoad(this);
		} else {
			Destroy(gameObject);
		}

		// The first print comes one interval after Awake.
		m_updateTime = m_updateInterval;
	}
	
	private void Update() {

		// Moves 10% of the way toward the newest frame time: from 0.016 with a 0.026 s frame it
		// becomes 0.017.
		m_deltaTime += (Time.deltaTime - m_deltaTime) * 0.1f;
		m_fps = 1.0f / m_deltaTime;
		m_ms = m_deltaTime * 1000; //convert ms

		m_fps = Mathf.Clamp(m_fps, 0f, 99f);
		// Fps above 99 reads as 99, and ms is held between 4 and 16, so m_maxMs never goes above
		// 16.
		m_ms = Mathf.Clamp(m_ms, 4f, 16f);

		// The minimum follows the clamped, smoothed fps, not single frames.
		if(m_minFps > m_fps)
		{
			m_minFps = m_fps;
		}

		if(m_maxMs < m_ms)
		{
            Log.info("maxms:"+m_maxMs+"ms:"+m_ms);
			m_maxMs = m_ms;
		}

		// Counts down with the raw frame time, not the smoothed value.
		m_updateTime -= Time.deltaTime;

		if (m_updateTime <= 0f) {
			printFps();
			m_updateTime = m_updateInterval;
		}
	}

	private void printFps()
	{
		// The first line shows total system memory from SystemInfo, and the second shows used heap
		// divided by 1,000,000.
		string fps = string.Format(FPS_FORMAT, (int)m_fps,SystemInfo.systemMemorySize);
        string fps2 = string.Format(FPS_FORMAT, (int)m_fps, (int)Profiler.usedHeapSize / 1000000);
        string fpsMin = string.Format(MIN_FPS_FORMAT, (int)m_fps, (int)m_minFps);

		string maxTextureSize = string.Format (MAX_TEXTURE_SIZE, SystemInfo.maxTextureSize);
		string renderTime = string.Format (RENDER_TIME_FORMAT, (int)m_ms, (int)m_maxMs);
		string memory = string.Format (MEMORY_FORMAT, (Profiler.usedHeapSize/1000000));
		string appVersion = string.Format (VERSION_FORMAT, Application.version);
		
		m_fpsString = new System.Text.StringBuilder();
        m_fpsString.Append(fps);
        m_fpsString.Append("\n");
        m_fpsString.Append(fps2); 
        m_fpsString.Append("\n");
		m_fpsString.Append(fpsMin);
		m_fpsString.Append("\n");

		m_fpsString.Append (maxTextureSize);
		m_fpsString.Append ("\n");
		m_fpsString.Append (appVersion);
		m_fpsString.Append ("\n");
		m_fpsString.Append (renderTime);
		m_fpsString.Append ("\n");
		m_fpsString.Append (memory);

		m_fpsText.text = m_fpsString.ToString ();
	}
}
