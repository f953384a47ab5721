// Engine stand-in: UnityEngine.UI graphics (Graphic, Text, Image, RawImage): their state only, nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual bool raycastTarget { get; set; } = true;
        public virtual Material material { get; set; }
        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
        public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>(); } }
        public virtual Texture mainTexture { get { return null; } }
        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable { get; set; } = true;
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public float lineSpacing { get; set; } = 1f;
        public TextAnchor alignment { get; set; }

        // plain layout: one line of fontSize per text line, no wrapping
        public virtual float preferredHeight
        {
            get { return string.IsNullOrEmpty(text) ? 0f : text.Split('\n').Length * fontSize * lineSpacing; }
        }
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get { return m_overrideSprite ?? sprite; } set { m_overrideSprite = value; } }
        private Sprite m_overrideSprite;
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
        public float fillAmount { get { return m_fillAmount; } set { m_fillAmount = Mathf.Clamp01(value); } }
        private float m_fillAmount = 1f;
        public bool fillClockwise { get; set; } = true;
        public int fillOrigin { get; set; }
        public bool preserveAspect { get; set; }
        public override Texture mainTexture { get { return overrideSprite != null ? overrideSprite.texture : null; } }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public override Texture mainTexture { get { return texture; } }
    }
}

namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}
