/*
 * Holds one string constant whose value matches its name.
 */
using UnityEngine;

namespace Tools.SNS
{
	public static class FacebookConstants
	{
		public const string DEBUG_MODE_BOOL	= "DEBUG_MODE_BOOL";
	}
}
