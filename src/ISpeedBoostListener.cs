/// <summary>
/// Told by a speed boost pad it crosses, with the boost amount and duration.
/// </summary>
public interface ISpeedBoostListener
{
	void OnSpeedBoost(SpeedBoost p_speedBoost, float p_speedBoostAmount, float p_duration);
}
