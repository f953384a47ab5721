/// <summary>
/// Music tracks: the title track and one per Constants.Themes entry, named by a theme asset. The
/// value indexes the AudioSettings bgm list; NONE and COUNT are the two members without a list slot.
/// </summary>
public enum Bgm
{
	NONE = -1,
	TITLE_SCREEN = 0,
	THEME_AUTUMN,
	THEME_SCOUT,
	THEME_AGENT,
	THEME_MAGICIAN,
	THEME_PIRATE,
	COUNT
}
