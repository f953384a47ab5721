/// <summary>
/// Percentage weights of each mission difficulty rank.
/// </summary>
public interface IChanceRate
{
	float easyChanceRate { get; }
	float normalChanceRate { get; }
	float challengeChanceRate { get; }
	float hardChanceRate { get; }
	float extremeChanceRate { get; }
}
