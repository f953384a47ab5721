/// <summary>
/// -1 and 0 turn unlimited mission skip on and off, -2 completes the daily mission, and -3 sets
/// chronological skip. Any other value completes mission p_val minus 1.
/// </summary>
public class MissionCheat : CheatCommands {

	public override void execute(int p_val){
		if (p_val == -1) {
			SaveHandler.instance.m_unliMissionSkipEnabled = true;
		}
		else if (p_val == 0) {
			SaveHandler.instance.m_unliMissionSkipEnabled = false;
		}
		else if (p_val == -2) {
			MissionHandler.getInstance().autoCompleteDailyMission();
		}
		else if (p_val == -3) {
			SaveHandler.instance.m_chronologicalSkip = true;
		}
		else {
			MissionHandler.getInstance().autocompleteMission(p_val-1);
		}
		base.execute (p_val);
	}
}
