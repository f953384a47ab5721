/// <summary>
/// Asset data that the editor names and creates under Resources.
/// </summary>
public interface IEditorGUI
{
	string getAssetDataName();
	bool createAssetData();
}
