// Stand-in for Unity's UnityEngine.UI (not the real engine): graphics (Text, Image) and selectables (Button,
// Slider, Scrollbar) driven by the stand-in EventSystem. Nothing is drawn; the player reads the fields.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        float m_FillAmount = 1f;
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Math.Clamp(value, 0f, 1f); } }
    }

    public struct ColorBlock
    {
        public Color disabledColor;
        public float colorMultiplier;
    }

    public struct SpriteState { }

    public class Selectable : UIBehaviour
    {
        public enum Transition { ColorTint, SpriteSwap }
        public bool interactable = true;
        public Transition transition = Transition.ColorTint;
        /// <summary>
        /// Starts as an all-zero block (colorMultiplier 0, transparent disabledColor), unlike
        /// Unity's Selectable, whose colors start as ColorBlock.defaultColorBlock.
        /// </summary>
        public ColorBlock colors;
        public SpriteState spriteState;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && interactable) onClick.Invoke();
        }
    }

    // A horizontal slider: a press or drag sets the value from the pointer's x across the slider's rect.
    public class Slider : Selectable, IPointerDownHandler, IDragHandler
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        float m_MinValue, m_MaxValue = 1f, m_Value;
        public SliderEvent onValueChanged = new SliderEvent();

        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }
        public float value { get { return m_Value; } set { Set(value); } }

        void Set(float v)
        {
            v = Math.Min(Math.Max(v, m_MinValue), m_MaxValue);
            if (v == m_Value) return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }

        public virtual void OnPointerDown(PointerEventData eventData) { FromPointer(eventData); }
        public virtual void OnDrag(PointerEventData eventData) { FromPointer(eventData); }

        void FromPointer(PointerEventData eventData)
        {
            var rt = transform as RectTransform;
            Camera cam = Camera.main;
            if (!IsActive() || !interactable || rt == null || cam == null) return;
            float w = rt.sizeDelta.x * rt.lossyScale.x;
            if (w == 0f) return;
            float x = cam.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 0f)).x;
            float t = Math.Clamp((x - (rt.position.x - w / 2f)) / w, 0f, 1f);
            Set(m_MinValue + t * (m_MaxValue - m_MinValue));
        }
    }

    /// <summary>
    /// Empty here: it has no value, size or onValueChanged, which Unity's Scrollbar has, and it
    /// takes no pointer input.
    /// </summary>
    public class Scrollbar : Selectable { }
}
