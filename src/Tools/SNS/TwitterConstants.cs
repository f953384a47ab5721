/*
 * Holds three string constants, each valued exactly as its own name.
 */
using UnityEngine;

namespace Tools.SNS
{
	public static class TwitterConstants
	{
		public const string DEBUG_MODE_BOOL		= "DEBUG_MODE_BOOL";
		public const string CONSUMER_KEY		= "CONSUMER_KEY";
		public const string CONSUMER_SECRET_KEY	= "CONSUMER_SECRET_KEY";
	}
}
