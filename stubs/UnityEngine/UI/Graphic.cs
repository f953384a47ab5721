// Engine stand-in: UnityEngine.UI graphics (Graphic, Text, Image, RawImage): their state only, nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public int fontSize { get; } = 14;
        public float lineSpacing { get; } = 1f;

        // plain layout: one line of fontSize per text line, no wrapping
        public virtual float preferredHeight
        {
            get { return string.IsNullOrEmpty(text) ? 0f : text.Split('\n').Length * fontSize * lineSpacing; }
        }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public bool preserveAspect { get; set; }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
}
