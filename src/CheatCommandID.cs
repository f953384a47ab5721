/// <summary>
/// Cheat console commands. Each value is the index of its command in the CheatSettings list.
/// </summary>
public enum CheatCommandID
{
	COIN_CHEAT = 0,
	SPIN_CHEAT,
	COSTUME_CHEAT,
	MISSION_CHEAT,
	TIME_CHEAT,
	DIFFICULTY_CHEAT,
	CHEAT_ON,
	EXP_CHEAT,
	GIFT_CHEAT
}
