// Stand-in for Unity UI widgets (Toggle, Slider, Scrollbar, ScrollRect, RawImage) and UnityEngine.Canvas: plain state with value events.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField]
        private bool m_IsOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn { get => m_IsOn; set => Set(value, true); }


        private void Set(bool value, bool notify)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (notify) onValueChanged.Invoke(value);
        }

        public virtual void OnPointerClick(PointerEventData eventData) => Flip();

        public virtual void OnSubmit(BaseEventData eventData) => Flip();

        private void Flip()
        {
            if (IsInteractable()) isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField]
        private float m_MinValue;
        [SerializeField]
        private float m_MaxValue = 1f;
        [SerializeField]
        private float m_Value;
        [SerializeField]
        private SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        /// <summary>Changing a bound clamps the value again, which notifies when it moves.</summary>
        public float minValue
        {
            get => m_MinValue;
            set
            {
                m_MinValue = value;
                Set(m_Value);
            }
        }

        public float maxValue
        {
            get => m_MaxValue;
            set
            {
                m_MaxValue = value;
                Set(m_Value);
            }
        }

        public virtual float value { get => m_Value; set => Set(value); }

        private void Set(float input)
        {
            var clamped = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_Value == clamped) return;
            m_Value = clamped;
            m_OnValueChanged.Invoke(clamped);
        }
    }

    public class Scrollbar : Selectable
    {
        /// <summary>
        /// Setting the value raises no change event here, where Unity's Scrollbar invokes
        /// onValueChanged and moves its handle.
        /// </summary>
        [SerializeField]
        private float m_Value;

        /// <summary>0 (bottom) to 1 (top), clamped.</summary>
        public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
    }

    public class ScrollRect : UIBehaviour
    {
        [SerializeField]
        private RectTransform m_Content;
        [SerializeField]
        private Scrollbar m_VerticalScrollbar;

        public RectTransform content { get => m_Content; set => m_Content = value; }
        /// <summary>
        /// Both are only stored: the scrollbar's value and the content position are not linked as
        /// in Unity's ScrollRect.
        /// </summary>
        public Scrollbar verticalScrollbar { get => m_VerticalScrollbar; set => m_VerticalScrollbar = value; }
    }

    public class RawImage : MaskableGraphic { }
}
