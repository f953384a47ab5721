/// <summary>
/// Marks a class whose fields are edited through a custom inspector.
/// </summary>
public interface IInspectorGUI
{
}
