/*
 * Drives a single theme particle effect that survives scene loads. load caches the ParticleSystem
 * and its color-over-lifetime module, builds a theme-to-material list from BackgroundManager's
 * themes, and then applies the current theme. changeThemeParticles stores a new theme and applies
 * it again. Applying a theme swaps the renderer's material and sets start color and speed from
 * inspector arrays indexed by the theme value.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ParticleEffectManager : MonoBehaviour {


	//-------------------------------------------------//
	//singleton
	public static ParticleEffectManager s_instance = null;
	
	public static ParticleEffectManager getInstance()
	{
		return s_instance;
	}


	[SerializeField]
	private GameObject m_themeParticle;

	// define color in inspector
	[SerializeField]
	private Color[]	m_color;

	private ParticleSystem m_particleSystem;
	private ParticleSystem.ColorOverLifetimeModule m_colorOverLifetime;
	private List<Tuple<Constants.Themes, Material>> m_availableParticles;

	private bool m_isLoaded;

	private Constants.Themes m_currentTheme;

	[SerializeField]
	[Header("COLOR")]
	private Color m_StartingColor = Color.white;

	[SerializeField]
	[Header("Starting Speed")]
	private float[] m_speed;

	public void load()
	{
		// load must run before the other methods, because they use the cached system and the
		// material list.
		m_particleSystem = m_themeParticle.GetComponent<ParticleSystem>();
		m_colorOverLifetime = m_particleSystem.colorOverLifetime;
		refreshAvailableParticles();

		changeParticles();
	}

	public bool isLoaded
	{
		get{ return m_isLoaded; }
	}


	public void refreshAvailableParticles()
	{
		m_isLoaded = false;
		// loadParticles never yields before its end, so StartCoroutine runs it to completion at
		// once and the list is ready for the changeParticles call that follows in load.
		StartCoroutine(loadParticles());
	}


	public void changeThemeParticles(Constants.Themes p_theme)
	{
		m_currentTheme = p_theme;

		changeParticles();
	}

	public void stopParticles()
	{
		m_particleSystem.Stop();
	}

	public void playParticles()
	{
		m_particleSystem.Play();
	}
	
	//---------------------------------------------------------------------------------------//
	private void Awake()
	{
		if(null == s_instance)
		{
			s_instance = this;
			// Passing the component keeps its whole GameObject across scene loads.
			DontDestroyOnLoad(this);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	//---------------------------------------------------------------------------------------//
	private IEnumerator loadParticles()
	{
		int totalThemes = BackgroundManager.getInstance().totalAvailableThemes();
		m_availableParticles = new List<Tuple<Constants.Themes, Material>>();
		// With no themes, the list stays empty and m_isLoaded stays false.
		if (totalThemes <= 0)
			yield break;

		for (int i = 0; i < totalThemes; ++i)
		{
			Constants.Themes theme = BackgroundManager.getInstance().getThemes()[i];
			Material particleMaterial = SpriteConstants.SpriteAssetLoader.loadSpriteAssets(theme);

			m_availableParticles.Add(new Tuple<Constants.Themes, Material>(theme, particleMaterial));
		}

		m_isLoaded = true;
	}

	private void changeParticles()
	{
		for (int indexParticle = 0; indexParticle < m_availableParticles.Count; ++indexParticle)
		{
			if (m_currentTheme == m_availableParticles[indexParticle].First)
			{
				m_themeParticle.GetComponent<Renderer>().sharedMaterial = m_availableParticles[indexParticle].Second;

				// The end color is always entry 3 of m_color, whatever the theme. Start color and
				// speed are indexed by the theme value, so both arrays need an entry for each
				// theme in use.
				m_colorOverLifetime.color = new ParticleSystem.MinMaxGradient(m_StartingColor, m_color[3]);
				m_particleSystem.startColor = m_color[(int)m_currentTheme];
				m_particleSystem.startSpeed = m_speed[(int)m_currentTheme];
			}
		}
		// Set even when no theme matched and nothing changed.
		m_isLoaded = true;

	}


}
