/// <summary>
/// Marks a class that is edited in the scene view.
/// </summary>
public interface ISceneGUI
{
}
