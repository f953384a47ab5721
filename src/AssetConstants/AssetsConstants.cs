/*
 * Holds resource folder prefixes and the generic sprite names, whose array positions are indexed
 * by sprite id when building load paths.
 */
namespace AssetConstants
{
    public class AssetsConstants
    {
		public static string GENERIC_SPRITE_PATH = "GenericSprite/";
		public static string AUDIO_BGM_PATH = "Audio/BGM/";

		public static readonly string[] GENERIC_SPRITE = 
			{ "trophy_bronze","trophy_silver","trophy_gold","popup_flooring_autumn","popup_flooring_camp","popup_flooring_desert","popup_flooring_pumpkin" };
    }
}
