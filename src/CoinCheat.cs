/// <summary>
/// Adds p_val to inventory coins and saves, when p_val is not negative.
/// </summary>
public class CoinCheat: CheatCommands {

	public override void execute(int p_val){

		if (p_val > -1) {
			SaveHandler.instance.saveData.inventoryCoins+=p_val;
			SaveHandler.instance.save(1);
		}
		base.execute (p_val);
	}
}
