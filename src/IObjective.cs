/// <summary>
/// Marks data that a player can be given as an objective or reward.
/// </summary>
public interface IObjective
{
}
