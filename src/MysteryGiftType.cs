/// <summary>
/// Kinds of mystery gift. NONE is -1, so COSTUME_FRAGMENT is 0, SPIN is 6 and FULL is 7.
/// </summary>
public enum MysteryGiftType
{
	NONE = -1,

	COSTUME_FRAGMENT,
	POWER_UP_REFRESH,
	COINS_150,
	COINS_300,
	COINS_500,
	COINS_750,
	SPIN,

	FULL
};
