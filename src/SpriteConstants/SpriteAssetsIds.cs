/*
 * Gives each sprite a fixed number, counting up from zero without gaps.
 */
using UnityEngine;

namespace SpriteConstants
{
    //スプライト一覧ID　アセットバンドルで使用
	public enum SpriteAssetsIds
	{
        /// <summary>
        /// At -1, NONE stays clear of entry 0.
        /// </summary>
        NONE = -1,
        TROPHY_BRONZE = 0,
        TROPHY_SILVER = 1,
        TROPHY_GOLD = 2,
        POPUP_FLOORING_AUTUMN = 3,
        POPUP_FLOORING_CAMP = 4,
        POPUP_FLOORING_DESERT = 5,
        POPUP_FLOORING_PUMPKIN = 6,
        DM_REWARD_1 = 7,
        DM_REWARD_2 = 8,
        DM_REWARD_3 = 9,


    }
}
