/*
 * Holds the game's shared constants: enums for themes, characters, popups, missions, collectibles,
 * power-ups, pickups, currencies and trophies, plus tuning numbers, folder names and spawn tables.
 * Several arrays are meant to be read in step with an enum, entry by entry, so their order and
 * length must stay aligned with that enum. Enums that have a negative NONE or ANY member keep
 * their real ids starting at zero. A trailing COUNT member in those enums therefore equals the
 * number of real ids only.
 */
using UnityEngine;

/// <summary>
/// Constants used by this game
/// </summary>
public class Constants {
	// Themes
	public enum Themes {
		THEME_AUTUMN = 0,
		THEME_SCOUT = 1,
		THEME_AGENT = 2,
		THEME_MAGICIAN = 3,
		THEME_PIRATE = 4,
	}

	public enum ThemeTypeId {
		BG,
		MG,
		DECOR,
		MAIN_MENU,
	}

	/// <summary>
	/// The two names line up with the first two ThemeTypeId members, BG and MG. DECOR and MAIN_MENU
	/// have no entry here.
	/// </summary>
	public static readonly string[]	THEME_TYPE_FOLDER     = {"BG", "MG"};
	/// <summary>
	/// Holds four names while Themes has five members, so the two are not paired entry by entry.
	/// </summary>
	public static readonly string[]	THEME_SUBFOLDER = {"autumn", "pumpkin", "camp", "desert"};

	// Characters
	public enum CharacterIds {
		/// <summary>
		/// The two sentinels sit below zero, so the real characters run from 0 (CHARID_LINUS) to 8
		/// (CHARID_MFA). CHARID_COUNT comes out as 9, the count of real characters only.
		/// </summary>
		CHARID_ANY    = -2,
		CHARID_NONE   = -1,
		CHARID_LINUS,
		CHARID_SCHROEDER,
		CHARID_CHARLIEBROWN,
		CHARID_LUCY,
		CHARID_PATTY,
		CHARID_MARCIE,
		CHARID_RERUN,
		CHARID_WOODSTOCK,
		CHARID_MFA,
		CHARID_COUNT
	}

	/// <summary>
	/// Four coin amounts in rising order, from 150 to 750.
	/// </summary>
	public static readonly int[]	MYSTERGIFT_COIN_REWARD = { 150, 300, 500, 750 };

	// for menu names
	public const string MENU_NAMES_MAIN         = "Downhill Dash";


	/// <summary>
	/// Names are in the same order as GenericPopup, so OK_POPUP = 0 picks "OkPopup". Reordering one
	/// requires reordering the other.
	/// </summary>
	public static readonly string[]	GENERIC_POPUP_NAMES	= {
		"OkPopup",
		"YesNoPopup",
		"TransactionPopup"
	};
	
	/// <summary>
	/// Popup indexes and names we'll be using
	/// </summary>
	public static readonly string[]	POPUP_NAMES	= {
		"BriefingPopup",
		"DebriefingPopup",
		"ContinuePopup",
		"IGMPopup",
		"MissionPopup",
		"NewsPopup",
		"RewardPopup"
	};

	/// <summary>
	/// Each member's value is the index of its name in POPUP_NAMES, e.g. IGM_POPUP = 3 picks
	/// "IGMPopup". COUNT is 7, the length of that array, so a new popup needs an entry in both
	/// places at the same position.
	/// </summary>
	public enum Popups {
		BRIEFING_POPUP,
		DEBRIEFING_POPUP,
		CONTINUE_POPUP,
		IGM_POPUP,
		MISSION_POPUP,
		NEWS_POPUP,
		REWARD_POPUP,
		COUNT
	}

	public enum GenericPopup {
		OK_POPUP,
		YES_NO_POPUP,
		TRANSACTION_POPUP
	}

	public enum PopupType {
		STAGE_AP  // after playing
	}

	// different defaults
	public const string SORTING_LAYER_NAME_DEFAULT = "Default";
	public const string LAYER_NAME_DEFAULT = "Default";

	public const float DEFAULT_LABEL_WIDTH	= 85.0f;
	public const int	MAX_LEVEL_COUNT		= 20;
	public const int   	MAX_LEVEL_PER_SET_COUNT = 5;
	public const int   	MAX_SET_COUNT = 1;

	/// <summary>
	/// The minimum, maximum and target sizes all keep a 5:3 aspect ratio (800x480 doubled is
	/// 1600x960), and the target equals the maximum.
	/// </summary>
	public const int	MIN_TARGET_WIDTH	= 800;
	public const int	MIN_TARGET_HEIGHT	= 480;
	public const int	MAX_TARGET_WIDTH	= 1600;
	public const int	MAX_TARGET_HEIGHT	= 960;
	public const int	TARGET_WIDTH		= 1600;
	public const int	TARGET_HEIGHT		= 960;
	public const float	MATCH_WIDTH_OR_HEIGHT	= 0.0f;

	public const int	PIXELS_TO_UNIT	= 1;
	/// <summary>
	/// UNIT_TO_KM is about 1/105, the inverse of KM_TO_UNIT. For example, 105 units times 0.0095238
	/// gives 0.99999 km, so a round trip between the two loses only a tiny rounding error.
	/// </summary>
	public const float	UNIT_TO_KM		= 0.0095238f;
	public const float	KM_TO_UNIT		= 105.0f;

	public const int DEFAULT_TERRAINBLOCK_WIDTH     = 42;
	public const int DEFAULT_TERRAINBLOCK_HEIGHT    = 24;
	public const int DEFAULT_TERRAINBLOCK_BASE      = 24;
	public const int DEFAULT_TERRAINBLOCK_RESO      = 30;

	public const int   DOUBLE_COIN                  = 2;

	public const float	EDITOR_LABEL_WIDTH  = 160.0f;
	public const float	EDITOR_HEADER_WIDTH = 250.0f;

	public const float	CONTINUE_COUNTDOWN	= 5.0f;
	public const float	CONTINUE_DELAY		= 2.0f;

	public const int	MAX_FACEBOOK_LOADED_FRIENDS	= 20;

	public const int   SNOOPY_SCOUT_COSTUME_REFUND    = 250;
	public const int   SNOOPY_AGENT_COSTUME_REFUND    = 375;
	public const int   SNOOPY_CAPTAIN_COSTUME_REFUND  = 500;

    public const int   MAX_CURRENT_MISSION = 3;
    
		// Missions
		public enum MissionTypeIds {
			/// <summary>
			/// NONE is -1, so DISTANCE starts at 0. The ten members from DISTANCE to PARTY match
			/// MISSION_SUBFOLDER entry by entry, in the same order.
			/// </summary>
			NONE	= -1,
			DISTANCE,
			RIDER,
			JOURNEY,
			PARTNER,
			DIZZY,
			FLIER,
			RICH,
			TREASURER,
            SANTA,
            PARTY
		}

        /// <summary>
        /// COUNT is 5 and counts only EASY to EXTREME, since NONE sits at -1.
        /// </summary>
        public enum MissionDifficultyIds {
            NONE = -1,
            EASY,
            NORMAL,
            CHALLENGING,
            HARD,
            EXTREME,
            COUNT
        }

        public enum DailyMissionTypeIds {
            NONE = -1,
            TRAVEL,
            SPEND_MINUTES,
            PLAY_X_TIMES,
            USE_POWERUP,
            START_WITH_A_FRIEND,
            FINISH_MAIN_MISSION,
            USE_CONTINUE,
            RUN_INTO_FRIEND,
            GET_MYSTERY_GIFTS
        }

    /// <summary>
    /// The five thresholds rise with the difficulty they are named after, from 0 for EASY to 120
    /// for EXTREME.
    /// </summary>
    public const int   EXP_REQ_MISSION_EASY = 0;
    public const int   EXP_REQ_MISSION_NORMAL = 20;
    public const int   EXP_REQ_MISSION_CHALLENGING = 50;
    public const int   EXP_REQ_MISSION_HARD = 85;
    public const int   EXP_REQ_MISSION_EXTREME = 120;

    public const int      MISSION_BONUS = 1000;

    public const string   MG_DECORS_FOLDER = "Decors_MG";
    public const string   DAILY_MISSION_PATH = "DailyMission";
    /// <summary>
    /// Lowercase folder names in the order of MissionTypeIds, so a mission type value from 0 to 9
    /// picks its folder; e.g. RICH = 6 gives "rich".
    /// </summary>
    public static readonly string [] MISSION_SUBFOLDER         = {"distance",
                                                                  "rider",
                                                                  "journey",
                                                                  "partner",
                                                                  "dizzy",
                                                                  "flier",
                                                                  "rich",
                                                                  "treasurer",
                                                                  "santa",
                                                                  "party"};

    public const string   LEADERBOARDS_ID = "DD_LEADERBOARDS_1";
    public const int   LEADERBOARDS_SORTING_PRIORITY = 1;
    public const int   LEADERBOARDS_MAX_ITEM = 3;

    public const int   OLD_SAVE_GOLD_TO_COIN_COMPEN = 100;
    public const int   OLD_SAVE_LEVELS_TO_COIN_COMPEN = 500;

    public const int   MAX_INVENTORY_SPIN = 3;
    public const int   MAX_SHOP_COIN_TAB_ITEMS = 5;

	// Collectible Types
	public enum CollectibleTypes {
		/// <summary>
		/// LVL_OBJ_COUNT is 4, the number of collectible kinds listed before it.
		/// </summary>
		LVL_OBJ_COIN	= 0,
		LVL_OBJ_GIFT,
		LVL_OBJ_BOOST_VIS,
		LVL_OBJ_BOOST_INVIS,
		LVL_OBJ_COUNT
	}

	// Powerup Ids
	public enum PowerupIds {
		/// <summary>
		/// Member values match positions in POWERUP_PRICE, which holds seven prices for the seven
		/// members before COUNT. For example, PWRUP_MAGNET = 3 costs 600.
		/// </summary>
		PWRUP_BFF	= 0,
		PWRUP_SAFETYBLANKET,
		PWRUP_SPEEDBOOST,
		PWRUP_MAGNET,
		PWRUP_FLYINGACE,
		PWRUP_SAFELANDING,
		PWRUP_TREASURE,
		COUNT
	}

    /// <summary>
    /// Sets how many consecutive slots each per-level block in OldDataTransferIndices takes.
    /// Changing it moves every index after IS_LEVEL_LOCKED.
    /// </summary>
    public const int   OLD_SAVE_LEVEL_COUNT = 20;

	// Old Data Transfer Indices
	public enum OldDataTransferIndices {
		/// <summary>
		/// The first six members are single slots, 0 to 5. IS_LEVEL_LOCKED at 6 opens a block of
		/// OLD_SAVE_LEVEL_COUNT slots, one per level.
		/// </summary>
		INVENTORY_COINS = 0,
		INVENTORY_GOLDS,
		INVENTORY_ENERGY,
		DUMMY,
		HAS_SHOWN_TUTORIAL,
		FB_USER_ID,
		IS_LEVEL_LOCKED,
		/// <summary>
		/// Each block starts where the previous one ends: star ratings at 26, high scores at 46 and
		/// mission flags at 66. After them come IS_UPDATE_AVAILABLE at 86, DLC_LEVEL_COUNT at 87
		/// and VALID_COUNT at 88, which is the total slot count.
		/// </summary>
		LEVEL_STAR_RATING = IS_LEVEL_LOCKED + OLD_SAVE_LEVEL_COUNT,
		LEVEL_HIGH_SCORE  = LEVEL_STAR_RATING + OLD_SAVE_LEVEL_COUNT,
		LEVEL_MISSION_DONE = LEVEL_HIGH_SCORE + OLD_SAVE_LEVEL_COUNT,
		IS_UPDATE_AVAILABLE = LEVEL_MISSION_DONE + OLD_SAVE_LEVEL_COUNT,
		DLC_LEVEL_COUNT = IS_UPDATE_AVAILABLE + 1,
		VALID_COUNT = DLC_LEVEL_COUNT + 1
	}

	// Decorations
	public enum DecorId {
		CLOUD = 0,
        MOON,
		COUNT
	}
    public const int FG_TYPE_COUNT  = 98;
	// Grounds
	public enum GroundId {
		BACKGROUND = 0,
		MIDDLEGROUND,
		COUNT
	}

	// Obstacles
	public enum ObstaclesId {
		/// <summary>
		/// MOUND is pinned at 0 after NONE, so COUNT stays 3, the number of real obstacles.
		/// </summary>
		NONE	= -1,
		MOUND = 0,
		CABIN,
		BAT,
		COUNT
	}

	public const int	FRIEND_COUNT = 7;
	public const int	HELP_PAGE_COUNT = 9;
	public const int	SCREEN_W = 800;
	public const int	SCREEN_H = 480;
	/// <summary>
	/// With KM_TO_UNIT at 105, one sign every 5 km means one every 525 units.
	/// </summary>
	public const int	KM_PER_SIGN = 5;

	public const int	REWARD_DAY_MAX = 7;

    /// <summary>
    /// 99999 is the largest five-digit number.
    /// </summary>
    public const int MAX_INVENTORY_DISPLAY = 99999;

	// Pickups
	public enum PickupsId {
		/// <summary>
		/// NONE at -1 keeps COIN at 0, so COUNT is 4.
		/// </summary>
		NONE = -1,
		COIN,
		MYSTERY_GIFT,
		SPEED_BOOST,
		TROPHY,
		COUNT
	}

	public enum Currency {
		NONE = -1,
		GOLD,
		COIN
	}

	public const float CLEARED_TEXT_DURATION	= 0.5f;
	public const float DEBRIEF_TEXT_DURATION	= 75.0f;

	public const float SCORE_TEXT_DURATION		= 15.0f;
	public const float SCORE_BONUS_TEXT_DURATION	= 2.0f;

	public const string OLD_LEVEL_SET_PATH        = "levels/level_sets.xml";
	public const string OLD_GAME_DATA_NAME        = "downhillDash.sav";

	public const string TWITTER_KEY               = "YOUR_TWITTER_KEY";
	public const string TWITTER_SECRET_KEY        = "YOUR_TWITTER_SECRET_KEY";
	public const string EULA_URL                  = "http://game.example/downhill_dash_eula.html";
	public const string INQUIRY_MAIL              = "mailto:support@game.example?subject=Inquiry <Snoopy Downhill Dash>&body=";
	public const string APP_CTA_LINK              = "http://redirect.example/redirect.php?00011205";
	public const string APP_ICON_SNS_PATH         = "http://assets.example/games/icons/1430203064_ic_xxhdpi.png";


    public enum ShopItemIconTypes
    {
        NONE = -1,
        COIN_BUNDLE_1,
        COIN_BUNDLE_2,
        COIN_BUNDLE_3,
        COIN_BUNDLE_4,
        GOLD_BUNDLE_1,
        GOLD_BUNDLE_2,
        GOLD_BUNDLE_3,
        GOLD_BUNDLE_4
    }

	// Spoils
	public static readonly int[]	POWERUP_PRICE	= {
		1000,	// Best Friends Forever
		400,	// Safety Blanket
		300,	// Speed Boost
		600,	// Magnet
		300,	// Flying Ace
		250,	// Safe Landing
		200		// Treasure
	};

	// facebook question answered / not answered check
	public const float FB_NO_USER = 0.0f;

	// Trophies
	public enum TrophyTypeIds {
		NONE	= -1,
		BRONZE,
		SILVER,
		GOLD
	}

	public const float	TROPHY_RATE	= 15.0f;

	// BGM Fades
	public const int	BGM_FADE_IN_TIME	= 300;
	public const int	BGM_FADE_OUT_TIME	= 1000;

    public enum LeaderboardsType
    {
        SOCIAL,
        GLOBAL
    }

    /// <summary>
    /// Fifty entries laid out as five rows of ten, each value from 0 to 100.
    /// MYSTERYGIFT_SPAWN_RATE_GALORE has the same shape, so one index works for both.
    /// </summary>
    public static readonly int [] MYSTERYGIFT_SPAWN_RATE_NORMAL = {
                                                                0,0,0,0,0,0,0,0,0,100,
                                                                0,0,0,0,40,0,0,0,0,100,
                                                                0,0,0,0,50,0,0,0,0,100,
                                                                0,0,40,0,0,40,0,0,100,0,
                                                                0,0,50,0,0,50,0,0,100,0};

    public static readonly int[] MYSTERYGIFT_SPAWN_RATE_GALORE = {
                                                                0,0,0,0,50,0,0,0,0,100,
                                                                0,0,40,0,0,40,0,0,100,0,
                                                                0,0,20,0,50,0,20,0,0,100,
                                                                0,40,0,40,0,40,0,40,0,100,
                                                                10,50,10,50,10,50,10,50,10,100};

    /// <summary>
    /// Ten entries, the same length as SPEEDBOOST_SPAWN_RATE_MORE and as one row of the mystery
    /// gift tables.
    /// </summary>
    public static readonly int[] SPEEDBOOST_SPAWN_RATE_NORMAL = { 0,0,50,0,0,50,0,0,100,0 };

    public static readonly int[] SPEEDBOOST_SPAWN_RATE_MORE = { 0,40,0,40,0,40,0,40,0,100 };
}
