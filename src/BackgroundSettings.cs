/*
 * Settings asset for backgrounds, stored under the Background folder. It holds the default scroll
 * speeds for background, middleground and clouds, and exposes them through getters; Cloud reads
 * the cloud speed when it starts. OnEnable calls createSubfolder, then the inherited initialize.
 */
using UnityEngine;
using System.IO;

public class BackgroundSettings : SingletonAsset<BackgroundSettings>, IInspectorGUI
{
    private int m_newBgThemeId                      = 0;
    private int m_newMgThemeId                      = 0;
    private int m_newMgDecorThemeId                 = 0;

    /// <summary>
    /// Serialized defaults in world units per second; changing them in the asset changes every
    /// reader of the getters.
    /// </summary>
    [SerializeField] private float m_defaultBgScrollSpeed    = 5.0f;
    [SerializeField] private float m_defaultMgScrollSpeed    = 5.0f;
    [SerializeField] private float m_cloudScrollSpeed    = 5.0f;

	public float getDefaultBgScrollSpeed() { return m_defaultBgScrollSpeed; }
	public float getDefaultMgScrollSpeed() { return m_defaultMgScrollSpeed; }
	public float getCloudScrollSpeed() { return m_cloudScrollSpeed; }

    private string m_newBgName = string.Empty;
    private string m_newMgName = string.Empty;
    private string m_newMgDecorName = string.Empty;

    public void OnEnable()
    {

		createSubfolder();
        initialize();
    }//------------------------------------

	public override string getFolder()
	{
		return "Background";
	}//------------------------------------

    private bool createBgData(BgObject p_bg) {
        Log.info("Creating Friend Asset Data");
        return p_bg.createAssetData(); }

    private bool createDecor(MgDecor p_mgDecor) {
        Log.info("Creating Friend Asset Data");
        return p_mgDecor.createAssetData(); }

    private void createSubfolder() {
	}//------------------------------------
    
	private void createDirectory(string p_path)
	{
		// The directory is created only when it does not already exist.
		if (!Directory.Exists(p_path))
		{
		    Directory.CreateDirectory(p_path);
		}
	}//------------------------------------
}
