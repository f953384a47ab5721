/// <summary>
/// Unlocks costumes or costume fragments in the save data, depending on p_val. A positive value
/// picks one fragment in blocks of five per costume: 1–5 scout, 6–10 secret agent, 11–15 magician
/// and 16–20 pirate captain. The value is shifted down by the start of its block, so 7 becomes
/// CostumeFragment value 1 of the secret agent costume, and that fragment's tuple has its flag set.
/// Zero unlocks costume types 0 through 4. Values -1 to -4 unlock the scout, secret agent, magician
/// or pirate captain costume. Other negative values do nothing.
/// </summary>
public class CostumeCheat : CheatCommands {

	public override void execute(int p_val){
		
		if(p_val > 0)
		{
			unlockFragment(p_val); 
		}
		else if(p_val == 0)
		{
			unlockAllCostume();
		}
		else if(p_val <= -1 && p_val >= -4)
		{
			unlockCostume(p_val);
		}
		base.execute (p_val);
	}
	
	private void unlockFragment(int p_fragId)
	{
		SaveHandler.SnoopyCostume costume = new SaveHandler.SnoopyCostume();
		CostumeFragment fragmentType = (CostumeFragment) p_fragId;
		if (p_fragId <= 5) 
		{
			fragmentType -= 1; //-1 makes 1:1,2:2,3:3,4:4,5:5
			costume = SaveHandler.instance.saveData.getCostume(SnoopyCostumeType.SNOOPY_SCOUT);
		} 
		else if (p_fragId > 5 &&  p_fragId <= 10) 
		{
			fragmentType -= 6; //-6 makes 6:1,7:2,8:3,9:4,10:5
			costume = SaveHandler.instance.saveData.getCostume(SnoopyCostumeType.SECRET_AGENT_SNOOPY);
		} 
		else if (p_fragId > 10 && p_fragId <= 15) 
		{
			fragmentType -= 11; //-11 makes 11:1,12:2,13:3,14:4,15:5
			costume = SaveHandler.instance.saveData.getCostume(SnoopyCostumeType.MAGICIAN_SNOOPY);
		} 
		else if (p_fragId > 15 &&  p_fragId <= 20) 
		{
			fragmentType -= 16; //-16 makes 16:1,17:2,18:3,19:4,20:5
			costume = SaveHandler.instance.saveData.getCostume(SnoopyCostumeType.PIRATE_CAPTAIN_SNOOPY);
		}
		foreach (Tuple<CostumeFragment, bool> fragment in costume.m_fragments) 
		{
			if(fragmentType == fragment.First)
			{
				fragment.Second = true;
			}
		}
		
	}
	
	private void unlockCostume(int p_costumeId)
	{
		SaveHandler.instance.saveData.unlockCostume(getCostumeId(p_costumeId));
	}
	
	private void unlockAllCostume()
	{
		for (int i = 0; i <= 4; i++)
		{
			SaveHandler.instance.saveData.unlockCostume((SnoopyCostumeType)i);
		}
	}
	
	private SnoopyCostumeType getCostumeId(int p_costumeId)
	{
		SnoopyCostumeType costumeType = SnoopyCostumeType.SNOOPY_SCOUT;
		if(p_costumeId == -1)
		{
			costumeType = SnoopyCostumeType.SNOOPY_SCOUT;
		}
		else if(p_costumeId == -2)
		{
			costumeType = SnoopyCostumeType.SECRET_AGENT_SNOOPY;
		}
		else if(p_costumeId == -3)
		{
			costumeType = SnoopyCostumeType.MAGICIAN_SNOOPY;
		}
		else if(p_costumeId == -4)
		{
			costumeType = SnoopyCostumeType.PIRATE_CAPTAIN_SNOOPY;
		}
		return costumeType;
	}
}
