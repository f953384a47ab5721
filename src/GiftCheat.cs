/// <summary>
/// For 0–7, sets MysteryGiftManager.forcedReward to MysteryGiftType value p_val minus 1.
/// </summary>
public class GiftCheat: CheatCommands {

	public override void execute(int p_val){
		if (p_val >= 0 && p_val <= 7) {
			MysteryGiftManager.forcedReward = (MysteryGiftType)(p_val-1);
		}
		base.execute (p_val);
	}
}
