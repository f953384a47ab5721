/// <summary>
/// Friends picked in the briefing. The value indexes the BriefingSettings friend list, so friends
/// run from 0 with no gaps; NONE and COUNT are the two members without a list slot.
/// </summary>
public enum CharacterFriendsIds
{
	NONE = -1,
	SNOOPY = 0,
	PEPPERMINT_PATTY,
	SHERMY,
	COUNT
}
