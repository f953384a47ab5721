/// <summary>
/// How air time is counted for a mission.
/// </summary>
public enum AirTimeTypeIds
{
	IN_STRAIGHT
}
