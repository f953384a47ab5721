/*
 * Scales a 1600 by 960 reference size by how the screen's aspect ratio compares with that size's
 * 5:3 ratio.
 */
using UnityEngine;

public static class ScreenExtension 
{
	public static float getTargetWidth(this Screen p_screen)
	{
		return ( 1600f * p_screen.getAspectRatioDiff());
	}

	public static float getTargetHeight(this Screen p_screen)
	{
		return ( 960f * p_screen.getAspectRatioDiff());
	}

	public static float getTargetWidthExtents(this Screen p_screen)
	{
		return p_screen.getTargetWidth () * p_screen.getAspectRatioDiff();
	}

	public static float getTargetHeightExtents(this Screen p_screen)
	{
		return p_screen.getTargetHeight () * p_screen.getAspectRatioDiff();
	}

	public static float getAspectRatioDiff(this Screen p_screen)
	{
		float defaultOrthoRatio = 1.6666666f;
		float currentRatio = ((float)Screen.width) / ((float)Screen.height);
		// E.g. 1920 by 1080 gives about 1.0667, so the target width is about 1707 and the height
		// 1024, while the extents apply the ratio a second time.
		float ratioDiff = currentRatio / defaultOrthoRatio;

		return  ratioDiff;
	}

}
