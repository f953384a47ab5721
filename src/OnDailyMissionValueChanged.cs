/// <summary>
/// A daily mission value changed, with the costume and friend in use.
/// </summary>
public delegate void OnDailyMissionValueChanged(SnoopyCostumeType p_costume, Constants.CharacterIds p_friend, float p_value, int p_woodstockEquipped);
