using UnityEngine;

/// <summary>
/// This is a reward data asset. Only the field that matches giftType is meaningful; the others keep
/// their serialized values.
/// </summary>
public class MysteryGiftItem : AbstractAssetData, IObjective
{
	// Inspector data

	/// <summary>
	/// Default mystery gift? Then tells what kind of mystery gift.
	/// </summary>
	[SerializeField]
	private MysteryGiftType m_giftType;

	/// <summary>
	/// The type of the fragment, if it is a fragment gift.
	/// </summary>
	[SerializeField]
	private CostumeFragment m_fragmentType;

	/// <summary>
	/// The coins, if it is a coin gift.
	/// </summary>
	[SerializeField]
	private int m_coins;

	/// <summary>
	/// The spins, if it is a spin gift.
	/// </summary>
	[SerializeField]
	private int m_spin;

	// Costume type, if it is a costume gift
	[SerializeField]
	private SnoopyCostumeType m_costumeType = SnoopyCostumeType.PIRATE_CAPTAIN_SNOOPY;

	// Cache
	private string m_description = string.Empty;

	/// <summary>
	/// Gets the kind of gift this is.
	/// </summary>
	/// <value>The type of the gift.</value>
	public MysteryGiftType giftType 
	{
		// Callers should branch on this before reading the coin, spin, costume or fragment values.
		get { return m_giftType; }
	}
	
	/// <summary>
	/// If this is a costume gift, this will return some valid number
	/// </summary>
	/// <value>The type of the costume.</value>
	public SnoopyCostumeType costumeType
	{
		// Non-costume gifts still return the serialized default, PIRATE_CAPTAIN_SNOOPY.
		get { return m_costumeType; }
	}

	/// <summary>
	/// If this is a costume fragment gift, this will refer to it.
	/// </summary>
	/// <value>The type of the fragment.</value>
	public CostumeFragment costumeFragment
	{
		get { return m_fragmentType; }
	}

	/// <summary>
	/// If this is a coin gift, this will tell how many coins it has.
	/// </summary>
	/// <value>The coins.</value>
	public int coinReward
	{
		get { return m_coins; }
	}

	/// <summary>
	/// If this is a spin gift, this will tell how many spins it has.
	/// </summary>
	/// <value>The spins.</value>
	public int spinReward
	{
		get { return m_spin; }
	}

	/// <summary>
	/// Returns the reward description.
	/// </summary>
	/// <returns>The description.</returns>
	public string getDescription()
	{
		// Nothing shown here ever assigns this field, so it returns the empty string it starts
		// with.
		return m_description;
	}

	public override string getAssetDataName()
	{
		// The asset's Unity object name serves as its data name.
		return name;
	}

	public override string getFolder()
	{
		return "MysteryGiftItem";
	}

	public override bool createAssetData()
	{
		// No extra data needs creating, so this always reports success.
		return true;
	}

}
