/*
 * Singleton MonoBehaviour that survives scene loads and plays all music and sound effects. Music
 * uses one looping AudioSource; effects use a pool of sources that only grows. loadAudioManager
 * fills the music and effect clip lists from the AudioSettings asset, and the Bgm and Sfx enum
 * values index those lists. playBgm starts a track at once when nothing is assigned. Otherwise it
 * queues the clip, and Update fades out, switches through playNextBgm and fades back in. Effect
 * mute and volume are kept in fields and copied to every pooled source.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 *	Class responsible for audio loading, playing, sound volumes and related opeartions.
 */
public class AudioManager : MonoBehaviour
{
//Public Properties


    [SerializeField] private bool m_useFadeEffect = false;
    /// <summary>
    /// When false, a queued music change switches on the next Update with no fade;
    /// BackgroundManager.showTransition turns it on before its crossfade.
    /// </summary>
    public bool fadeEffect
    {
        get { return m_useFadeEffect;   }
        set { m_useFadeEffect = value;  }
    }


//Public Methods

    public void loadAudioManager()
    {
        //bgm holder
        m_bgmSource = gameObject.AddComponent<AudioSource>();
        // The music source loops, so a track repeats until playBgm or stopBgm replaces it.
        m_bgmSource.loop = true;

        // loadAudio is guarded by m_isLoaded, so calling this again does not append the clip lists
        // twice.
        loadAudio();
    }

    public void loadAudioSettings()
    {
        // The mute flags are the inverse of the saved enabled flags; setting muteSfx also pushes
        // the value to every pooled source.
        muteBgm = !SaveHandler.instance.appSaveData.isBGMEnabled;
        muteSfx = !SaveHandler.instance.appSaveData.isSFXEnabled;
    }

	public bool isLoaded {	get { return m_isLoaded; }}


//Private Members


	public static AudioManager s_instance				= null;
	[SerializeField] private AudioSource m_bgmSource	= null;
	[SerializeField] private List<AudioSource> m_sfxSources = new List<AudioSource>();
	/// <summary>
	/// Sources that were playing when pauseAllSfx ran; getAvailableSfxAudioSource skips them so a
	/// paused effect is not overwritten by a new one.
	/// </summary>
	private List<AudioSource> m_pausedSfxSources		= new List<AudioSource>();
	[SerializeField] private List<AudioBgm> m_bgmList	= null;
	[SerializeField] private List<AudioSfx> m_sfxList   = null;
	private float m_sfxVolume							= 1f;
	private float m_bgmVolume							= 1f;
    private bool m_sfxIsMuted                           = false;

	/// <summary>
	/// Start offset in seconds for the next track; playBgm stores it and playNextBgm reads it when
	/// a queued clip finally starts.
	/// </summary>
	private float m_bgmNextPlaybackTime					= 0f;
	private float m_bgmDelayInSecs						= 0f;
	/// <summary>
	/// Non-null while a music change is pending; Update fades out and swaps only while this is set.
	/// </summary>
	private AudioClip m_nextBgmClip						= null;
    /// <summary>
    /// Multiplier on m_bgmVolume from 0 to 1; Update lowers it while a change is pending and raises
    /// it again afterward.
    /// </summary>
    private float m_bgmFadeVolume                       = 1.0f;
    private float m_bgmFadeTimeInSecs                   = 0.5f;
    private bool m_isLoaded = false;

    //
    // Messages
    //

	public static AudioManager getInstance ()
	{
		return s_instance;
	}//------------------------------------


	void Awake()
	{
		// The first instance becomes the singleton and persists; any later copy destroys its whole
		// GameObject.
		if (null == s_instance)
		{
			s_instance	= this;

			//bgm holder
			m_bgmSource = gameObject.AddComponent<AudioSource>();
			m_bgmSource.loop = true;

			DontDestroyOnLoad(this);
		}
		else
		{
			Destroy(gameObject);
		}
	}//------------------------------------


	void Update()
	{
        // A pending clip means a fade-out is in progress, or an instant swap when fading is off.
        if (null != m_nextBgmClip)
        {
            if (false == m_useFadeEffect)
            {
                playNextBgm();
                return;
            }

            if (0f < m_bgmFadeTimeInSecs)
            {
                // With a 1.5 s fade at 60 frames per second, each frame subtracts about 0.011, so
                // silence is reached after about 90 frames.
                m_bgmFadeVolume -= (Time.deltaTime / m_bgmFadeTimeInSecs);
            }
            else
            {
                // A zero or negative fade time drops straight to silence, so the swap happens on
                // this frame.
                m_bgmFadeVolume = 0f;
            }
            m_bgmFadeVolume = Mathf.Clamp(m_bgmFadeVolume, 0f, 1f);

            if (m_bgmFadeVolume <= 0f)
            {
                // Volume is set to 0 before the swap, so the new clip starts silent and the
                // fade-in branch below raises it.
                m_bgmSource.volume = m_bgmVolume * m_bgmFadeVolume;
                playNextBgm();
            }
            else
            {
                m_bgmSource.volume = m_bgmVolume * m_bgmFadeVolume;
            }
            return;
        }

        // With no change pending, the multiplier climbs back to 1 at the same rate as the
        // fade-out.
        if (m_bgmFadeVolume < 1f)
        {
            m_bgmFadeVolume += (Time.deltaTime / m_bgmFadeTimeInSecs);
            m_bgmFadeVolume = Mathf.Clamp(m_bgmFadeVolume, 0f, 1f);
            m_bgmSource.volume = m_bgmVolume * m_bgmFadeVolume;
        }
    }//------------------------------------


	void OnApplicationQuit ()
	{
		// dispose clears the singleton reference and the lists, then destroys the GameObject.
		dispose();
	}//------------------------------------

	//
	// Private implementation
	//

	private void loadAudio()
	{
		if (true == m_isLoaded)
		{
			return;
		}

		loadBgm();
		loadSfx();

		m_isLoaded = true;
	}//------------------------------------


	private void loadBgm()
	{
		// Entries are appended in asset order, so each Bgm value indexes its matching clip.
		m_bgmList.AddRange(SingletonAsset<AudioSettings>.instance.getBgmList());
	}//------------------------------------


	private void loadSfx()
	{
		m_sfxList.AddRange(SingletonAsset<AudioSettings>.instance.getSfxList());
	}//------------------------------------


	private void dispose()
	{
		if(null != s_instance)
		{
			s_instance = null;
		}

		m_bgmList.Clear();
		m_sfxList.Clear();
		m_sfxSources.Clear();

		Destroy(gameObject);
	}//------------------------------------


	//
	// Public implementation
	//


	public int getBgmCount()
	{
		return m_bgmList.Count;
	}//------------------------------------


    public AudioBgm getBgmAt(Bgm p_idx)
    {
        return getBgmAt((int)p_idx);
    }//------------------------------------

	public AudioBgm getBgmAt(int p_idx)
	{
		// An index at or past the count returns null instead of throwing.
		if (m_bgmList.Count > p_idx)
		{
			return m_bgmList[p_idx];
		}
		return null;
	}//------------------------------------


	public int getSfxCount()
	{
		return m_sfxList.Count;
	}//------------------------------------


    public AudioSfx getSfxAt(Sfx p_idx)
    {
        return getSfxAt((int)p_idx);
    }//------------------------------------

	public AudioSfx getSfxAt(int p_idx)
	{
		if (m_sfxList.Count > p_idx)
		{
			return m_sfxList[p_idx];
		}
		return null;
	}//------------------------------------


	public bool muteBgm
	{
		// Music mute lives on the AudioSource itself, while effect mute is kept in m_sfxIsMuted
		// and copied to each source.
		get { return m_bgmSource.mute; }
		set { m_bgmSource.mute = value; }
	}//------------------------------------


	public bool muteSfx
	{
		get { return m_sfxIsMuted; }
		set
		{
			m_sfxIsMuted = value;
			// Pushes the flag to every existing source; sources created later read it in
			// getAvailableSfxAudioSource.
			updateSfxVolumeAndMute();
		}
	}//------------------------------------


	/// <summary>
	/// This reuses the first idle source that pauseAllSfx did not pause; the pool only grows, and
	/// new sources start with the current mute and volume.
	/// </summary>
	public AudioSource getAvailableSfxAudioSource()
	{
		foreach(var currentSource in m_sfxSources)
		{
			if (false == currentSource.isPlaying && false == m_pausedSfxSources.Contains(currentSource))
			{
				return currentSource;
			}
		}

		AudioSource newSource = gameObject.AddComponent<AudioSource>();
		newSource.mute = m_sfxIsMuted;
		newSource.volume = m_sfxVolume;

		m_sfxSources.Add(newSource);

		return newSource;
	}//------------------------------------


	public bool isBgmPlaying(Bgm p_bgm)
	{
		// Compares only the assigned clip, so a paused or delayed track also counts; the Bgm value
		// must lie within m_bgmList.
		return (m_bgmSource.clip == m_bgmList[(int)p_bgm].audioClip);
	}//------------------------------------


	public bool isSfxPlaying(Sfx p_sfx)
	{
		for (int i = 0; i < m_sfxSources.Count; ++i)
		{
			// Several pooled sources can hold the same clip; any one of them that is still playing
			// makes this true.
			if (m_sfxSources[i].clip == m_sfxList[(int)p_sfx].audioClip)
			{
				if (true == m_sfxSources[i].isPlaying)
				{
					return true;
				}
			}
		}
		return false;
	}//------------------------------------


	public void playBgm(Bgm p_bgm, float p_fadeTimeInSecs = 0.5f, float p_playbackTime = 0f, float p_delayInSecs = 0f)
	{
		if ((int)p_bgm >= m_bgmList.Count)
		{
			return;
		}

		// These are stored before the early returns, so a call that is ignored still changes the
		// offset, delay and fade time used by a pending switch.
		m_bgmFadeTimeInSecs		= p_fadeTimeInSecs;
		m_bgmNextPlaybackTime = p_playbackTime;
		m_bgmDelayInSecs = p_delayInSecs;

		AudioBgm bgmAudio = m_bgmList[(int)p_bgm];
        if (null == bgmAudio)
        {
            return;
        }

        // Asking for the track already assigned does nothing, even when that track is paused.
        if (m_bgmSource.clip == bgmAudio.audioClip)
		{
			return;
		}

		// With nothing assigned (first play or after stopBgm), the track starts right away with no
		// fade.
		if (null == m_bgmSource.clip)
		{
			m_bgmSource.clip = bgmAudio.audioClip;
			// An offset past the clip end falls back to 0; for example, a 120 s clip asked to
			// start at 130 s starts at 0.
			if (m_bgmSource.clip.length > m_bgmNextPlaybackTime)
			{
				m_bgmSource.time = m_bgmNextPlaybackTime;
			}
			else
			{
				m_bgmSource.time = 0f;
			}
			if (Mathf.Approximately(0f, m_bgmDelayInSecs))
			{
				m_bgmSource.Play();
			}
			else
			{
				m_bgmSource.PlayDelayed(m_bgmDelayInSecs);
			}
		}
		else if (null == m_nextBgmClip)
		{
			// Only one change can be pending; while m_nextBgmClip is set, requests for other
			// tracks are dropped.
			m_nextBgmClip = bgmAudio.audioClip;
			// A zero fade time swaps immediately instead of waiting for Update.
			if (Mathf.Approximately(0f, m_bgmFadeTimeInSecs))
			{
				playNextBgm();
			}
			else
			{
                // Resetting the multiplier makes the fade-out start from full volume.
                m_bgmFadeVolume = 1f;
			}
		}
	}//------------------------------------


	protected void playNextBgm()
	{
		m_bgmSource.clip = m_nextBgmClip;
		// Clearing the pending clip ends the fade-out branch in Update, which then fades the new
		// track back in.
		m_nextBgmClip = null;
		if (m_bgmSource.clip.length > m_bgmNextPlaybackTime)
		{
			m_bgmSource.time = m_bgmNextPlaybackTime;
		}
		else
		{
			m_bgmSource.time = 0f;
		}
		if (Mathf.Approximately(0f, m_bgmDelayInSecs))
		{
			m_bgmSource.Play();
		}
		else
		{
			m_bgmSource.PlayDelayed(m_bgmDelayInSecs);
		}
	}//------------------------------------


	public void pauseBgm()
	{
		if (null != m_bgmSource)
		{
			m_bgmSource.Pause();
		}
	}//------------------------------------


	public void unpauseBgm()
	{
		if (null != m_bgmSource)
		{
			m_bgmSource.UnPause();
		}
	}//------------------------------------


	public void stopBgm()
	{
		if (null != m_bgmSource)
		{
			m_bgmSource.Stop();
			// Clearing the clip makes the next playBgm start immediately instead of queuing a
			// fade.
			m_bgmSource.clip = null;
		}
	}//------------------------------------


	public void playSfx(Sfx p_sfx)
	{
		playSfx(p_sfx, false);
	}//------------------------------------


	public void playSfx(Sfx p_sfx, bool p_isLoop)
	{
		if ((int)p_sfx >= m_sfxList.Count)
		{
			return;
		}

		AudioSource source = getAvailableSfxAudioSource();

		AudioSfx sfxAudio = m_sfxList[(int)p_sfx];
		if (null == sfxAudio)
		{
			return;
		}

		// Every property is reset because a reused source keeps the loop flag, clip and settings
		// of its last effect.
		source.loop			= p_isLoop;
		source.volume		= m_sfxVolume;
		source.mute			= m_sfxIsMuted;
		source.clip			= sfxAudio.audioClip;
		source.Play();
	}//------------------------------------


	public void playSfx(Sfx p_sfx, float p_delay)
	{
		playSfx(p_sfx, p_delay, false);
	}//------------------------------------


	public void playSfx(Sfx p_sfx, float p_delay, bool p_isLoop)
	{
		if ((int)p_sfx >= m_sfxList.Count)
		{
			return;
		}

		AudioSource source = getAvailableSfxAudioSource();

		AudioSfx sfxAudio = m_sfxList[(int)p_sfx];
		if (null == sfxAudio)
		{
			return;
		}

		source.loop			= p_isLoop;
		source.volume		= m_sfxVolume;
		source.mute			= m_sfxIsMuted;
		source.clip			= sfxAudio.audioClip;
		source.PlayDelayed(p_delay);
	}//------------------------------------


	public void pauseAllSfx()
	{
		foreach(var currentSource in m_sfxSources)
		{
			// Only sources playing now are recorded, but Pause is called on all of them.
			if (true == currentSource.isPlaying)
			{
				m_pausedSfxSources.Add(currentSource);
			}
			currentSource.Pause();
		}
	}//------------------------------------


	public void unpauseAllSfx()
	{
		// Clearing the record first makes every source reusable again once it is idle.
		m_pausedSfxSources.Clear();
		foreach(var currentSource in m_sfxSources)
		{
			currentSource.UnPause();
		}
	}//------------------------------------


	public void stopSfx(Sfx p_sfx)
	{
		for (int i = 0; i < m_sfxSources.Count; ++i)
		{
			// Every playing source holding this clip is stopped, not only the first; the clip
			// stays assigned.
			if (m_sfxSources[i].clip == (m_sfxList[(int)p_sfx].audioClip))
			{
				if (true == m_sfxSources[i].isPlaying)
				{
					m_sfxSources[i].Stop();
				}
			}
		}
	}//------------------------------------


	public void stopAllSfx()
	{
		foreach(var currentSource in m_sfxSources)
		{
			currentSource.Stop();
		}
	}//------------------------------------


	public void clearAllSfx()
	{
		foreach(var currentSource in m_sfxSources)
		{
			// Only the clips are cleared; the pool keeps its sources for reuse.
			currentSource.clip = null;
		}
	}//------------------------------------


	protected void updateSfxVolumeAndMute()
	{
		foreach(var currentSource in m_sfxSources)
		{
			currentSource.mute		= m_sfxIsMuted;
			currentSource.volume	= m_sfxVolume;
		}
	}//------------------------------------
}
