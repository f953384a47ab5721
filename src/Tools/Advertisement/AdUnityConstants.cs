/*
 * Holds three string constants, each valued exactly as its own name, so renaming a constant leaves
 * its text unchanged.
 */
using UnityEngine;

namespace Tools.Advertisement
{
	/// <summary>
	/// ユニティアドコンストサンプル
	/// </summary>
	public static class AdUnityConstants
	{
		public const string DEBUG_MODE_BOOL		= "DEBUG_MODE_BOOL";
		public const string ANDROID_APP_ID_STR	= "ANDROID_APP_ID_STR";
		public const string IOS_APP_ID_STR		= "IOS_APP_ID_STR";
	}
}
