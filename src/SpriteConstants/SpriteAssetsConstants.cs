/*
 * Names of sprites under GenericSprite: generic sprite names and theme particle names, with
 * RELATIVE_PATH holding the folder prefix. The arrays are readonly, but RELATIVE_PATH is an
 * ordinary static field.
 */
namespace SpriteConstants
{
    public class SpriteAssetsConstants
    {
        public SpriteAssetsConstants()
        {
        }

		public static readonly string[] GENERIC_SPRITE =  
		{
			"trophy_bronze", 
			"trophy_silver", 
			"trophy_gold", 
			"popup_flooring_autumn", 
			"popup_flooring_camp", 
			"popup_flooring_desert", 
			"popup_flooring_pumpkin",
			"dm_reward_1",
			"dm_reward_2",
			"dm_reward_3"
		};

		public static string RELATIVE_PATH = "GenericSprite/";
		public static readonly string[] GENERIC_THEME_PARTICLES =  
		{
			"particle_autumn", 
			"particle_scout", 
			"particle_agent", 
			"particle_magician", 
			"particle_pirate"
		};
    }
}
