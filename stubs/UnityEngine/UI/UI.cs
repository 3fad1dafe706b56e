// Stand-in for UnityEngine.UI (no Unity here): graphics, Button, Slider, InputField and layout groups as stored state; nothing is drawn and layout does nothing.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Components here only keep their fields. Fades and native sizing either act at once or do
    /// nothing, while clicks and slider changes still raise their events.
    /// </summary>
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public Material material { get; set; }
        public bool raycastTarget { get; set; } = true;

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        /// <summary>
        /// Both cross-fades here ignore duration and write into color at once. Unity instead tweens
        /// the CanvasRenderer color over time and leaves color unchanged.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            Color c = color;
            c.a = alpha;
            color = c;
        }

        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            color = useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, color.a);
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }

    public class Image : MaskableGraphic
    {
        float m_FillAmount = 1f;
        Sprite m_OverrideSprite;

        public Sprite sprite { get; set; }

        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; }
            set { m_OverrideSprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        /// <summary>
        /// Empty in this stub, whereas Unity resizes the RectTransform to the sprite's native size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        // As in Unity: interactable, and no enclosing CanvasGroup (up to one that ignores its parents) forbids interaction.
        public virtual bool IsInteractable()
        {
            if (!interactable) return false;
            for (Transform t = transform; t != null; t = t.parentTransform)
            {
                foreach (Component c in t.go.components)
                {
                    CanvasGroup g = c as CanvasGroup;
                    if (g == null || !g.enabled) continue;
                    if (!g.interactable) return false;
                    if (g.ignoreParentGroups) return true;
                }
            }
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // A null eventData counts as a left click here, whereas Unity reads its button and
            // would throw.
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
            if (!IsActive() || !IsInteractable()) return;
            m_OnClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        float m_Value;
        SliderEvent m_OnValueChanged = new SliderEvent();

        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public bool wholeNumbers { get; set; }

        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        // The stored value is clamped when read, so data may set value before the range.
        public float value
        {
            get { return ClampValue(m_Value); }
            set
            {
                float v = ClampValue(value);
                if (v == ClampValue(m_Value)) { m_Value = v; return; }
                m_Value = v;
                m_OnValueChanged.Invoke(v);
            }
        }

        public float normalizedValue
        {
            get { return Mathf.Approximately(minValue, maxValue) ? 0f : Mathf.InverseLerp(minValue, maxValue, value); }
            set { this.value = Mathf.Lerp(minValue, maxValue, value); }
        }

        float ClampValue(float input)
        {
            float v = Mathf.Clamp(input, minValue, maxValue);
            return wholeNumbers ? Mathf.Round(v) : v;
        }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
        public Graphic placeholder { get; set; }
    }

    public abstract class LayoutGroup : UIBehaviour { }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
        public bool childForceExpandWidth { get; set; } = true;
        public bool childForceExpandHeight { get; set; } = true;
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GraphicRaycaster : BaseRaycaster { }
}
