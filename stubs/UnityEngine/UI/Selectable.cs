// Engine stand-in: UnityEngine.UI selectables (Selectable, Button, Toggle, InputField, Scrollbar, ScrollRect): state plus events.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct SpriteState
    {
        public Sprite pressedSprite { get; set; }
        public Sprite disabledSprite { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        private Graphic m_targetGraphic;

        public bool interactable { get; set; } = true;
        public Transition transition { get; set; } = Transition.ColorTint;
        public SpriteState spriteState { get; set; }
        // Unity points this at the object's own Graphic when the component is added
        public Graphic targetGraphic
        {
            // Here the getter looks up the object's Graphic when read while the field is null;
            // Unity's getter only returns the field.
            get { if (m_targetGraphic == null) m_targetGraphic = GetComponent<Graphic>(); return m_targetGraphic; }
            set { m_targetGraphic = value; }
        }
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        private bool m_isOn;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn
        {
            get { return m_isOn; }
            set
            {
                if (m_isOn == value) return;
                m_isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        private string m_text = "";

        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public TouchScreenKeyboardType keyboardType { get; set; }

        public string text
        {
            get { return m_text; }
            // This setter only stores the value, with null stored as empty; Unity's setter also
            // validates the text, applies the character limit and raises onValueChanged.
            set { m_text = value ?? ""; }
        }
    }

    public class Scrollbar : Selectable
    {
        /// <summary>
        /// This stub does not clamp the size; Unity clamps it to the range 0 to 1.
        /// </summary>
        public float size { get; set; } = 0.2f;
    }

    public class ScrollRect : UIBehaviour
    {
        public bool vertical { get; set; } = true;
    }
}

namespace UnityEngine
{
    public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress, Social = 9, Search = 10 }
}
