using UnityEngine;

/// <summary>
/// Base for sliding menu tabs; overrides choose what load, save, onShow and Back do.
/// </summary>
public class Tab : MonoBehaviour
{
    [SerializeField]
    protected GameObject m_coinHolder = null;

    /// <summary>
    /// Called when we press the back button on the parent menu.
    /// Returns true if we do the back operation here and the 
    /// parent should not process its back function.
    /// </summary>
    /// <returns></returns>
    public virtual bool onBackButton()
    {
        // By default a tab never consumes Back, so the menu closes.
        return false;
    }

    public virtual void onShow() 
    { 
    }

    public virtual void save()
    {
    }

    public virtual void load()
    {
    }
}
