/// <summary>
/// Kinds of PARTY mission. The value indexes the party description strings.
/// </summary>
public enum PartyMissionTypeIds
{
	GET_A_SCORE = 0,
	PARTY_WITH_MFA
}
