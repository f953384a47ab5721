/*
 * Holds the serialized mystery gift list as a singleton asset that MysteryGiftManager copies at
 * start. On enable it caches the enum value arrays and forces the list to exactly 26 entries,
 * either padding it with nulls or trimming the tail.
 */
using System.Collections.Generic;
using UnityEngine;

public class MysteryGiftSettings : SingletonAsset<MysteryGiftSettings>, IInspectorGUI
{
	[SerializeField]
	private List<MysteryGiftItem> m_giftList				= new List<MysteryGiftItem>();
	
	private MysteryGiftType[] 				m_giftEnum;
	private SnoopyCostumeType[] 			m_snoopyCostumeEnum;
	private CostumeFragment[] 				m_fragmentEnum;

	// gui stuff..
	private bool m_giftListIsExpanded 						= true;
	private string m_newGiftName							= string.Empty;

	//---------------------------------------------------------------------------------------//
	public List<MysteryGiftItem> getGiftList()
	{
		// Returns the live list, not a copy, so any change a caller makes reaches the asset.
		return m_giftList;
	}
	//---------------------------------------------------------------------------------------//
	public void OnEnable()
	{
		m_giftEnum				= (MysteryGiftType[])System.Enum.GetValues(typeof(MysteryGiftType));
		m_snoopyCostumeEnum		= (SnoopyCostumeType[])System.Enum.GetValues(typeof(SnoopyCostumeType));
		m_fragmentEnum			= (CostumeFragment[])System.Enum.GetValues(typeof(CostumeFragment));
		
		// 6 for complete costume..
		int costumes 			= 4;
		int completeCostume 	= 6;
		int fragmentTypes		= 5; 	// each costumes have 4 fragments(4pcs) + 1 complete costume
		// This is 6 + 4 * 5 = 26. A list of 30 loses its last 4 entries, and a list of 20 gains 6
		// null slots.
		int maxGift 			= completeCostume + (costumes * fragmentTypes);
		for(int i=m_giftList.Count; i<maxGift; i++)
		{
			m_giftList.Add(null);
		}

		if(maxGift < m_giftList.Count)
		{
			int removeCount = m_giftList.Count - maxGift;
			m_giftList.RemoveRange(maxGift, removeCount);
		}

		initialize();
	}

	//---------------------------------------------------------------------------------------//
	public override string getFolder()
	{
		return "MysteryGiftItem";
	}

	//---------------------------------------------------------------------------------------//
	private bool createGiftItemData(MysteryGiftItem p_giftItem)
	{
		// Delegates creation to the item and passes its result back.
		return p_giftItem.createAssetData();
	}

}
