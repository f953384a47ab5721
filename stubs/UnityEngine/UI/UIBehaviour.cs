// Engine stand-in: UnityEngine.EventSystems (UIBehaviour base and EventSystem; nothing is drawn, so no pointer is ever over UI).
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
    }

    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_current;

        public static EventSystem current
        {
            get { return s_current; }
            set { s_current = value; }
        }

        protected override void OnEnable() { if (s_current == null) s_current = this; }
        protected override void OnDisable() { if (ReferenceEquals(s_current, this)) s_current = null; }

        // no pointer is drawn over any UI here
        public bool IsPointerOverGameObject() { return false; }
    }
}
