/*
 * Holds the configured spin rewards and builds the list actually offered, leaving out
 * costume-fragment rewards once every costume fragment is unlocked; all lookups read that filtered
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyRewardSettings : SingletonAsset<DailyRewardSettings>, IInspectorGUI
{
    [SerializeField]
    List<SpinRewardData> m_spinRewards;
    /// <summary>
    /// Stays null until refreshRewardAvailabilities runs, so that call must come before
    /// rewardCount, getRewardData or getRollPercentages.
    /// </summary>
    List<SpinRewardData> m_rewardsAvailable;

    public const int DAY_IN_MINUTES = 1440;

    public int rewardCount
    {
        get { return m_rewardsAvailable.Count; }
    }

    public SpinRewardData getRewardData(int p_idx)
    {
        return m_rewardsAvailable[p_idx];
    }

    public int[] getRollPercentages(int p_limit)
    {
        // p_limit must not exceed the available count; for example, 3 returns the first three roll
        // percentages in list order.
        int[] _list = new int[p_limit];
        for (int i = 0; i < p_limit; i++) 
        {
            if (i >= p_limit) 
            {
                break;
            }

            _list[i] = m_rewardsAvailable[i].RollPercentage;
        }
        return _list;
    }

    public void refreshRewardAvailabilities()
    {
        m_rewardsAvailable = new List<SpinRewardData>();

        foreach (SpinRewardData _val in m_spinRewards)
        {
            if (_val.RewardScript == "Action:CostumeFragment" && SaveHandler.instance.saveData.allCostumesFragmentsUnlocked())
            {
                continue;
            }

            m_rewardsAvailable.Add(_val);
        }
    }

}
