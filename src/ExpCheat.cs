/// <summary>
/// Adds p_val to player experience and saves, when p_val is not negative.
/// </summary>
public class ExpCheat: CheatCommands {
	
	public override void execute(int p_val){

		if (p_val > -1) {
			SaveHandler.instance.saveData.playerExp+=p_val;
			SaveHandler.instance.save(1);
		}
		base.execute (p_val);
	}
}
