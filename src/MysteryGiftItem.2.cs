using System;
using UnityEngine;

/// <summary>
/// The order here matters: NONE is -1 so COSTUME_FRAGMENT is 0. FULL sits after the real gift
/// types.
/// </summary>
public enum MysteryGiftType
{
	NONE = -1,

	COSTUME_FRAGMENT,
	POWER_UP_REFRESH,
	COINS_150,
	COINS_300,
	COINS_500,
	COINS_750,
	SPIN,

	FULL
};

/// <summary>
/// Data for one gift slot. costumeType and costumeFragment are read for fragment gifts, and
/// coinReward for coin gifts.
/// </summary>
[Serializable]
public class MysteryGiftItem : ScriptableObject, ISerializationCallbackReceiver
{
	public MysteryGiftType giftType;
	public SnoopyCostumeType costumeType;
	public CostumeFragment costumeFragment;
	public int coinReward;

	//---------------------------------------------------------------------------------------//
	public void OnBeforeSerialize()
	{

	}
	//---------------------------------------------------------------------------------------//
	public void OnAfterDeserialize()
	{

	}
	//---------------------------------------------------------------------------------------//
	public static MysteryGiftItem create()
	{
		return(ScriptableObject.CreateInstance<MysteryGiftItem>());
	}

	//---------------------------------------------------------------------------------------//
	public bool createAssetData()
	{
		// we don't have to do this
		return false;
	}
	//---------------------------------------------------------------------------------------//
	public void populate(LevelConfig p_parent)
	{

	}

}
