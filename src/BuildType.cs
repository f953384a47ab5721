/// <summary>
/// Whether plugins start with their debug or release settings.
/// </summary>
public enum BuildType
{
	DEBUG,
	RELEASE
}
