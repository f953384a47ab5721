/*
 * Starts a theme transition on the same GameObject's ScrollingMiddleground. It adds 135 units of
 * extra scroll speed and resets the base speed. It then places a comic-strip transform at one
 * middleground child and asks ThemeMaterialLoader and MgDecorLoader to retheme that child.
 * transitionFinished removes the extra speed.
 */
using UnityEngine;

public class MgThemeTransition : MonoBehaviour 
{
	private int m_currentMgIdx;
	private Transform[] m_mgTransform;

	public void initializeTransition(ref Transform p_comicStripPosition, Constants.Themes p_theme)
	{		
		// Get current index of background.
		GetComponent<ScrollingMiddleground>().addScrollSpeed = 135.0f;
		GetComponent<ScrollingMiddleground>().setScrollSpeedToDefault();

		m_currentMgIdx = GetComponent<ScrollingMiddleground>().getCurrentMiddlegroundIdx();

		connectMgToComicStrip(ref p_comicStripPosition, p_theme);
	}

	public void transitionFinished()
	{
		GetComponent<ScrollingMiddleground>().addScrollSpeed = 0.0f;
	}

	// Start function.
	private void Start () 
	{	
		// Start must run before initializeTransition, or the array indexed below is still null.
		m_mgTransform = new Transform[transform.childCount];				// Background transform array.

		for(int i=0; i<transform.childCount; i++)
			m_mgTransform[i] = transform.GetChild(i);
	}

	// Connect middle ground to comic strip.
	private void connectMgToComicStrip(ref Transform p_comicStripPosition, Constants.Themes p_theme)
	{
		// In a ring of four children this picks the one before the current left one. For example,
		// left index 0 gives 3 and left index 2 gives 1.
		int currentMgIdx = (m_currentMgIdx + 3) % 4;
		// Moves half a middleground width left of that child's position.
		float newPosX = m_mgTransform[currentMgIdx].position.x - (GetComponent<ScrollingMiddleground>().getMgSize() * 0.5f);
		p_comicStripPosition.position = new Vector3(newPosX, p_comicStripPosition.position.y, p_comicStripPosition.position.z);
		
		GetComponent<ThemeMaterialLoader>().changeTheme(p_theme, currentMgIdx);
		GetComponent<MgDecorLoader>().changeTheme(p_theme, currentMgIdx);
	}
}
