// Engine stand-in: UnityEngine Canvas, CanvasGroup, CanvasRenderer and UI.CanvasScaler/GraphicRaycaster (state only).
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// No render mode or sorting order, unlike Unity's Canvas.
    /// </summary>
    public sealed class Canvas : Behaviour
    {
    }

    public sealed class CanvasGroup : Behaviour
    {
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public sealed class CanvasRenderer : Component
    {
    }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
    }

    public class GraphicRaycaster : UIBehaviour
    {
    }
}
