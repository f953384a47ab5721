using UnityEngine;
using System;
using System.Collections.Generic;
    namespace SpriteConstants{
    //-------------------------------------------------------------//
    /// <summary>
    /// Load and Create a Sprite from an array of assets
    /// </summary>
    public static class SpriteAssetLoader{
        #region Fields (3)

        /// <summary>
        /// Two spare five-slot arrays. Only the dictionary below is used by these methods as the
        /// cache.
        /// </summary>
        public static Sprite[] m_spriteLoadedArray = new Sprite[5];
        public static Sprite[] m_spriteLoadedIds = new Sprite[5];
        public static Dictionary<SpriteAssetsIds,Sprite> m_assets = new Dictionary<SpriteAssetsIds,Sprite>();
        #endregion Fields

        #region Methods (3)

        /// <summary>
        /// Load and create a sprite from a generic id
        /// </summary>
        /// <param name="p_spriteId">spriteasset id.</param>
        public static Sprite loadSpriteAsset(SpriteAssetsIds p_spriteId, bool p_save = false){

            Sprite spriteToRerturn;
            if (m_assets.TryGetValue(p_spriteId, out spriteToRerturn))
                return spriteToRerturn;

			// The enum's integer value indexes GENERIC_SPRITE, so the enum order must match the
			// array order.
			string assetName = SpriteAssetsConstants.RELATIVE_PATH + 
				SpriteAssetsConstants.GENERIC_SPRITE [(int)p_spriteId];
			// The resource at this path must exist and be a SpriteAsset, or the cast and the
			// .sprite read below fail.
			UnityEngine.Object resource = Resources.Load (assetName);
            // Add would throw on a duplicate key, but cached ids already returned early, so only
            // new ids reach here.
            if (p_save)
                m_assets.Add(p_spriteId, ((SpriteAsset)resource).sprite);
			return ((SpriteAsset)resource).sprite;
        }

        public static Material loadSpriteAssets(Constants.Themes p_spriteId)
        {
            string assetName = SpriteAssetsConstants.RELATIVE_PATH +
                SpriteAssetsConstants.GENERIC_THEME_PARTICLES[(int)p_spriteId];
            UnityEngine.Object resource = Resources.Load(assetName);
            return ((SpriteAsset)resource).material;
        }

        /// <summary>
        /// no longer need to store this sprite. remove it from the asset dictionary.
        /// </summary>
        /// <param name="p_spriteId"> the sprite id to be unloaded.</param>
        public static void unloadSprite(SpriteAssetsIds p_spriteId ){
			// NONE is ignored. Removing an id that was never cached does nothing.
			if (p_spriteId == SpriteAssetsIds.NONE)
				return;
      
			if (m_assets.ContainsKey (p_spriteId)) {
				m_assets.Remove(p_spriteId);
			}
        }

		#endregion Methods
    }
}
