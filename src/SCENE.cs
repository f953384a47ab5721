/// <summary>
/// The game's scenes: the main menu, the run ("APScene") and the tutorial run ("TutorialScene").
/// </summary>
public enum SCENE
{
	MAIN_MENU,
	AP,
	TUTORIAL
}
