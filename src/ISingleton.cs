/// <summary>
/// A single shared instance that is set up and released explicitly.
/// </summary>
public interface ISingleton
{
	void initialize();
	void dispose();
}
