/// <summary>
/// The hero's costumes. The names are saved as text, so they must not change. SCOUT to PIRATE (0 to 3)
/// follow Constants.Themes minus one; DEFAULT lies outside 0..4, so Enum.GetValues lists it last.
/// </summary>
public enum SnoopyCostumeType
{
	DEFAULT = -1,
	SNOOPY_SCOUT = 0,
	SECRET_AGENT_SNOOPY,
	MAGICIAN_SNOOPY,
	PIRATE_CAPTAIN_SNOOPY,
	MASKED_MARVEL_SNOOPY
}
