// Stand-in for the Unity engine (UnityEngine): plain .NET replacement so the game's scripts run without Unity.

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    /// <summary>current is the enabled EventSystem (set when it is enabled); it keeps the selected object.</summary>
    public class EventSystem : UIBehaviour
    {
        GameObject m_Selected;

        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get { return m_Selected; } }

        public void SetSelectedGameObject(GameObject selected) { m_Selected = selected; }

        internal override void EngineEnable()
        {
            if (current == null || !current.m_EnabledState)
                current = this;
        }

        internal override void EngineDisable()
        {
            if (current == this)
                current = null;
        }
    }
}
