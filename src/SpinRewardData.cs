/*
 * Editor-created asset describing one spin-wheel reward: an icon, id, name, roll percentage and
 * reward script string, all read-only at runtime through properties. The roll percentage defaults
 * to 1.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "SpinRewardData", menuName = "Game/Spin Reward", order = 1)]
public class SpinRewardData : AbstractAssetData {

	[SerializeField] private Texture2D m_icon;
	[SerializeField] private string m_id = string.Empty;

	[SerializeField] private string m_name = string.Empty;
	[SerializeField] private int m_rollPercentage = 1;
	[SerializeField] private string m_rewardScript = string.Empty;

	public Texture2D Icon {
		get {
			return m_icon;
		}
	}

	public string RewardID {
		get {
			return m_id;
		}
	}

	public string RewardName {
		get {
			return m_name;
		}
	}

	public string RewardScript {
		get {
			return m_rewardScript;
		}
	}

	public int RollPercentage {
		get {
			return m_rollPercentage;
		}
	}

	public override bool createAssetData () {
		return false;
	}

	public override string getAssetDataName () {
		return "Spin Reward Data";
	}
}
