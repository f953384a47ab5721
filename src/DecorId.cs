/// <summary>
/// Kind of a decor object; NONE until one is set.
/// </summary>
public enum DecorId
{
	NONE = -1
}
