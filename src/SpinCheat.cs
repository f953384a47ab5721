/// <summary>
/// A positive p_val adds spins to the inventory; -1 and 0 turn the unlimited-spin flag on and off.
/// </summary>
public class SpinCheat: CheatCommands {
	
	public override void execute(int p_val){
		
		if (p_val > 0) {
			SaveHandler.instance.saveData.inventorySpin+=p_val;
		}
		else if (p_val == -1) {
			SaveHandler.instance.m_unliSpinCheatEnabled = true;
		}
		else if (p_val == 0) {
			SaveHandler.instance.m_unliSpinCheatEnabled = false;
		}
		base.execute (p_val);
	}
}
