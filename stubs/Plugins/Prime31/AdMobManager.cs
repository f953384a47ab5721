// Part of the Prime31 AdMob plugin stand-in (moved from the first commit unchanged): the AdMob event manager.
using UnityEngine;
using Prime31;


namespace Prime31
{
	/// <summary>
	/// Adds nothing to AbstractManager beyond an explicit parameterless constructor.
	/// </summary>
	public class AdMobManager : AbstractManager
	{
		public AdMobManager() {}
	}
}
