using UnityEngine;

/// <summary>
/// Base for asset data stored as ScriptableObject assets under Resources. The virtual members do
/// nothing until they are overridden.
/// </summary>
public abstract class AbstractAssetData : ScriptableObject, IEditorGUI, IInspectorGUI
{
    protected const string ASSET_RESOURCE_PATH = "Resources"; // for loading asset
    protected const string ASSET_EXT = ".asset";

    #region IEditorGUI implementation

    // for getting the asset name on the resources folder
    public abstract string getAssetDataName();

    // for creating the asset on the resource folder using menu item
    public abstract bool createAssetData();
        
    #endregion IEditorGUI implementation

    public virtual string getFolder()
    {
        return string.Empty;
    }

    public virtual void reset()
    {
        // reset this assetdata to init state, override to implement
    }

    /// <summary>
    /// Returns null unless overridden.
    /// </summary>
    public virtual AbstractAssetData clone()
    {
        // override to implement
        return null;
    }

    public virtual void shallowCopy(AbstractAssetData p_object)
    {
        // shallow copy object and assign data to this instance, override to implement
    }

    public virtual void dispose()
    {
        // release instance data, override to implement
    }
}
