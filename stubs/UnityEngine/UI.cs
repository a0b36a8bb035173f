// Stand-in for the Unity engine (UnityEngine): plain .NET replacement so the game's scripts run without Unity.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        float m_FadeFrom, m_FadeTo, m_FadeDuration, m_FadeElapsed = -1f;
        bool m_FadeUnscaled;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }

        /// <summary>Moves color.a to alpha over duration seconds (at once when duration is 0).</summary>
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            // Unlike Unity, which fades the CanvasRenderer's alpha and leaves color as it is, this
            // stub writes the fade into color.a itself and moves it on in each engine tick.
            m_FadeFrom = m_Color.a;
            m_FadeTo = alpha;
            m_FadeDuration = duration;
            m_FadeUnscaled = ignoreTimeScale;
            m_FadeElapsed = 0f;
            if (duration <= 0f)
                Fade(0f);
        }

        void Fade(float delta)
        {
            m_FadeElapsed += delta;
            float k = m_FadeDuration <= 0f ? 1f : Mathf.Clamp01(m_FadeElapsed / m_FadeDuration);
            m_Color.a = m_FadeFrom + (m_FadeTo - m_FadeFrom) * k;
            if (k >= 1f)
                m_FadeElapsed = -1f;
        }

        internal override void EngineTick()
        {
            if (m_FadeElapsed >= 0f)
                Fade(m_FadeUnscaled ? Time.unscaledDeltaTime : Time.deltaTime);
        }

        /// <summary>Nothing is drawn here, so there is no mesh or layout to rebuild.</summary>
        public virtual void SetVerticesDirty() { }
        public virtual void SetLayoutDirty() { }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = string.Empty;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple = 0, Filled = 3 }

        [SerializeField] Sprite m_Sprite;
        [SerializeField] Type m_Type;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Type type { get { return m_Type; } set { m_Type = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;

        public virtual bool IsInteractable() { return m_Interactable; }

        /// <summary>Makes this the EventSystem's selected object.</summary>
        public virtual void Select()
        {
            if (EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject);
        }

        /// <summary>
        /// Unity's OnSelect only records the selection and updates the transition state; this stub
        /// calls Select() here instead.
        /// </summary>
        public virtual void OnSelect(BaseEventData eventData) { Select(); }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } }

        /// <summary>Invokes onClick when the button is active and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Unity only reacts to the left pointer button here; this stub takes a click from any
            // button, because eventData is never read.
            if (IsActive() && IsInteractable())
                m_OnClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] protected float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get { return m_OnValueChanged; } }
        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }

        /// <summary>Clamped to min..max; onValueChanged fires only when the value changes.</summary>
        public virtual float value { get { return m_Value; } set { Set(value); } }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, Math.Min(m_MinValue, m_MaxValue), Math.Max(m_MinValue, m_MaxValue));
            if (m_Value == v)
                return;
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
    }

    /// <summary>
    /// This stub arranges no children, unlike Unity's grid layout.
    /// </summary>
    public class GridLayoutGroup : LayoutGroup
    {
    }
}
