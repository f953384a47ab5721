using UnityEngine;
using System;
using System.Collections;
using System.IO;

namespace Tools.Utils
{
	/// <summary>
	/// Tools utils.
	/// </summary>
	public static class ToolsUtils
	{
		#region Screenshot Methods
		/// <summary>
		/// takes a screenshots
		/// </summary>
		/// <returns>IEnumerator.</returns>
		/// <param name="p_screenshotPath">P screenshot path.</param>
		/// <param name="p_screenshotName">P screenshot name.</param>
		public static IEnumerator takeScreenshot(string p_screenshotPath, string p_screenshotName){
			// ReadPixels reads the current render target. Waiting for the end of the frame makes
			// sure the frame is fully drawn first.
			yield return new WaitForEndOfFrame();
			
			int width = Screen.width;
			int height = Screen.height;
			// RGB24 stores no alpha channel, and false turns off mipmaps.
			Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false);
			texture.ReadPixels(new Rect(0,0,width, height), 0, 0);
			texture.Apply();
			byte[] imageBytes = null;
			// Only the text after the first dot picks the format. "shot.png" gives PNG, while
			// "shot.PNG", "a.b.png" or a name with no dot all give JPG.
			string [] pathParts = p_screenshotName.Split('.');
			if (pathParts.Length > 1){
				string format = pathParts.GetValue(1).ToString();
				if (format.Equals("png", StringComparison.Ordinal)){
					imageBytes = texture.EncodeToPNG();
				}else {
					imageBytes = texture.EncodeToJPG();
				}
			}else {
				imageBytes = texture.EncodeToJPG();
			}
			// The file goes to p_screenshotPath alone, and the name only chooses the encoding. An
			// existing file there is overwritten.
			File.WriteAllBytes(p_screenshotPath, imageBytes);
		}

		/// <summary>
		/// Takes a screenshot & The use gets to choose what to do with the image.
		/// </summary>
		/// <returns>The screenshot.</returns>
		/// <param name="onLoadComplete">On load complete.</param>
		public static IEnumerator takeScreenshot(Action<Texture2D> onLoadComplete){
			// The captured texture goes to the callback, so the caller keeps it. Nothing runs if
			// onLoadComplete is null.
			yield return new WaitForEndOfFrame();
			
			int width = Screen.width;
			int height = Screen.height;
			Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false);
			texture.ReadPixels(new Rect(0,0,width, height), 0, 0);
			texture.Apply();
			if (null != texture && null != onLoadComplete) {
				onLoadComplete(texture);
			}
		}

		/// <summary>
		/// save texture on device
		/// </summary>
		/// <param name="p_texturePath">P texture path.</param>
		/// <param name="p_texture">P texture.</param>
		/// <returns>The texture on device.</returns>
		public static IEnumerator saveTextureOnDevice(string p_texturePath, Texture2D p_texture){
			// Waits a frame before copying. The source texture must be readable for GetPixels32.
			yield return new WaitForEndOfFrame();
			
			// convert the texture into array of pixels
			Color32 [] imagePixel32 = p_texture.GetPixels32();
			// Create a new image based on the pixel recorded from the array
			Texture2D texture = new Texture2D(p_texture.width, p_texture.height);
			// Sizes come from the source, so the pixel count matches width times height.
			texture.SetPixels32(imagePixel32);
			
			// save into PNG mode
			byte[] imageBytes = texture.EncodeToPNG();

			File.WriteAllBytes(p_texturePath, imageBytes);
		}
		#endregion

		#region Image Utils
		/// <summary>
		/// Load an image from path
		/// </summary>
		/// <param name="p_imagePath">P image path.</param>
		/// <returns>return the loaded texture.</returns>
		public static Texture2D loadTexture(string p_imagePath){
			// Starts as a 1x1 texture, so a missing file returns that placeholder rather than
			// null. LoadImage resizes the texture to the decoded image.
			Texture2D texture = new Texture2D(1,1);
			if (File.Exists(p_imagePath)) {
				byte[] fileData = File.ReadAllBytes(p_imagePath);
				texture.LoadImage(fileData);
			}
			return texture;
		}

		/// <summary>
		/// load textures from web
		/// </summary>
		/// <returns>The texture from web.</returns>
		/// <param name="p_url">P URL.</param>
		/// <param name="onLoadComplete">On load complete.</param>
		/// <param name="onLoadFailed">On load failed.</param>
		public static IEnumerator loadTextureFromWeb(string p_url, Action<Texture2D> onLoadComplete, Action onLoadFailed)
		{
			WWW www = new WWW (p_url);
			// Suspends the coroutine until the download ends.
			yield return www;

			// The failure callback runs when the download fails or gives no image. Both callbacks
			// may be null.
			Texture2D texture = new Texture2D(1,1);
			if (string.IsNullOrEmpty(www.error) && texture.LoadImage(www.bytes)) {
				if (null != onLoadComplete){
					onLoadComplete(texture);
				}
			}else if (null != onLoadFailed){
				onLoadFailed();
			}
			www.Dispose();
		}
		#endregion

		#region TimeStamp
		/// <summary>
		/// Convert from unix time stamp.
		/// Attention: GMT time. 
		/// You might need to add the time zone offset depending on how you use it.
		/// </summary>
		/// <returns>The from unix time stamp.</returns>
		/// <param name="p_timestamp">P timestamp.</param>
		public static DateTime convertFromUnixTimeStamp (double p_timestamp) {
			// The result has Kind Utc. For example, 86400 gives 1970-01-02 00:00:00 UTC, and
			// fractional seconds are kept.
			DateTime origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			return origin.AddSeconds(p_timestamp);
		}

		/// <summary>
		/// Convert to unix time stamp.
		/// Attention: GMT time.
		/// </summary>
		/// <returns>The to unix time stamp.</returns>
		/// <param name="p_date">P date.</param>
		public static double convertToUnixTimeStamp (DateTime p_date) {
			DateTime origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			// ToUniversalTime treats Local and Unspecified kinds as local time and converts them,
			// and leaves Utc as is.
			TimeSpan diff = p_date.ToUniversalTime() - origin;
			// Floor drops fractions downward. 1.5 seconds after the epoch gives 1, and 0.5 seconds
			// before it gives -1.
			return Math.Floor(diff.TotalSeconds);				
		}
		#endregion
		#region ConvertTextureToBase64String

		/// <summary>
		/// Converts the texture to PNGBase64 string.
		/// </summary>
		/// <returns>The PNGB as a base64 string.</returns>
		/// <param name="p_texture">P texture.</param>
		public static string convertPNGToBase64String(Texture2D p_texture){
			// The texture must be readable to encode. Base64 makes 4 characters per 3 bytes, so 10
			// bytes give 16 characters.
			byte[] textureBytes = p_texture.EncodeToPNG();
			string base64Texture = System.Convert.ToBase64String(textureBytes);
			return base64Texture;
		}

		/// <summary>
		/// Converts the textures to base64 string with PNG format.
		/// </summary>
		/// <returns>The textures to base64 strings.</returns>
		/// <param name="p_textures">P textures.</param>
		public static string[] convertPNGTobase64Strings(Texture2D[] p_textures)
		{
			// An empty array gives an empty result, and a null array throws here.
			int textureCount = p_textures.Length;
			string[] base64Textures = new string[textureCount];
			for (int textureIndex = 0; textureIndex < textureCount; textureIndex++) {
				base64Textures[textureIndex]  = convertPNGToBase64String(p_textures[textureIndex]);
			}
			return base64Textures;
		}

		/// <summary>
		/// Converts the texture to base64 string with JPG format.
		/// </summary>
		/// <returns>The JPGB as a base64 string.</returns>
		/// <param name="p_texture">P texture.</param>
		public static string convertJPGToBase64String(Texture2D p_texture){
			// EncodeToJPG with no quality argument uses quality 75.
			byte[] textureBytes = p_texture.EncodeToJPG();
			string base64Texture = System.Convert.ToBase64String(textureBytes);
			return base64Texture;
		}

		/// <summary>
		/// Converts the textures to base64 string with JPG format.
		/// </summary>
		/// <returns>The textures to base64 strings.</returns>
		/// <param name="p_textures">P textures.</param>
		public static string[] convertJPGToBase64Strings(Texture2D[] p_textures)
		{
			int textureCount = p_textures.Length;
			string[] base64Textures = new string[textureCount];
			for (int textureIndex = 0; textureIndex < textureCount; textureIndex++) {
				base64Textures[textureIndex]  = convertJPGToBase64String(p_textures[textureIndex]);
			}
			return base64Textures;
		}
		#endregion
	}
}
