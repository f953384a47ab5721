/*
 * Loads an Audio object from Resources at AssetsConstants.AUDIO_BGM_PATH plus the file name.
 */
using UnityEngine;

namespace AssetConstants 
{
	public static class AudioAssetLoader {

		public static Audio loadAudio(string p_fileName)
		{
			string filePath = AssetsConstants.AUDIO_BGM_PATH+p_fileName;
			Object temp = Resources.Load(filePath);
			
			return (Audio)temp;
		}
	}
}
