/*
 * Defines SNS event IDs and SNS kinds, both starting at 1.
 */
using UnityEngine;

namespace Tools.SNS
{
	public enum SnsEventId
	{
		ON_INITIALIZED_FINISHED = 1,
		ON_INITIALIZE_FAILED = 2,
		ON_AUTHENTICATION_FINISHED = 3,
		ON_AUTHENTICATION_FAILED = 4,
		ON_POSTING_FINISHED = 5,
		ON_POSTING_FAILED = 6,
		ON_LOGOUT_FINISHED = 7
	}

    public enum SnsType
    {
        /// <summary>
        /// Zero is unused, so a default value matches no kind.
        /// </summary>
        SNS_NO_AUTH = 1,
        SNS_FACEBOOK = 2,
        SNS_TWITTER = 3,
        SNS_INSTAGRAM = 4
    }
}
