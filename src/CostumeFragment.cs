/// <summary>
/// The five pieces of a costume (0 to 4, cast from int by the save). NONE means every piece is
/// unlocked.
/// </summary>
public enum CostumeFragment
{
	NONE = -1,
	FRAGMENT_1 = 0,
	FRAGMENT_2,
	FRAGMENT_3,
	FRAGMENT_4,
	FRAGMENT_5
}
