/// <summary>
/// Told by Globals when the internet connection comes or goes.
/// </summary>
public interface INetStatusListener
{
	void onNetStatusChange(bool p_hasInternet);
}
