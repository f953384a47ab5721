/// <summary>
/// Resets all save-data timestamps, whatever p_val is.
/// </summary>
public class TimeCheat : CheatCommands {
	public override void execute(int p_val){
		SaveHandler.instance.saveData.resetAllTimerstamps ();
		base.execute (p_val);
	}
}
