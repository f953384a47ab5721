/*
 * Loads a sprite from Resources by joining the generic sprite folder with the name at the id's
 * index, casting the result to SpriteAsset, and unloads textures through Resources.
 */
using UnityEngine;
using System;
using SpriteConstants;

namespace AssetConstants
{
    public static class SpriteAssetLoader
	{
        public static Sprite loadSpriteAsset(SpriteAssetsIds p_spriteId)
		{
			// An id with value 1 builds "GenericSprite/trophy_silver"; an id outside the seven
			// names throws.
			string	  spritePath	= AssetsConstants.GENERIC_SPRITE_PATH + AssetsConstants.GENERIC_SPRITE[(int)p_spriteId];
			UnityEngine.Object    spriteAssetObject = Resources.Load(spritePath);
            SpriteAsset spriteAsset = (SpriteAsset)spriteAssetObject;
            return spriteAsset.sprite;
			
		}
		
		public static void unloadSprite(Texture p_texture)
		{
			Resources.UnloadAsset(p_texture);	
		}
	}
}
