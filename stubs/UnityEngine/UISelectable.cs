// Stand-in for Unity's UI controls (Selectable, Button, Toggle, Slider, Scrollbar, ScrollRect, InputField) (the engine is not rebuilt).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color disabledColor { get; set; }
        public float colorMultiplier { get; set; }
        public float fadeDuration { get; set; }
    }

    /// <summary>Base of the controls. Pressing an interactable control selects it in the current EventSystem.</summary>
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        private ColorBlock _Colors = new ColorBlock
        {
            normalColor = Color.white,
            highlightedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f),
            pressedColor = new Color(0.7843137f, 0.7843137f, 0.7843137f, 1f),
            disabledColor = new Color(0.7843137f, 0.7843137f, 0.7843137f, 0.5019608f),
            colorMultiplier = 1f,
            fadeDuration = 0.1f
        };

        public bool interactable { get; set; } = true;

        public ColorBlock colors
        {
            get { return _Colors; }
            set { _Colors = value; }
        }

        public Graphic targetGraphic { get; set; }

        public Image image
        {
            get { return targetGraphic as Image; }
        }

        public virtual void Select()
        {
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
        }

        /// <summary>
        /// Any pointer button selects here; Unity's Selectable reacts only to the left button.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (interactable)
            {
                Select();
            }
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent _OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return _OnClick; }
        }

        /// <summary>Runs onClick when the button is active and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button clicks here, where Unity's Button reacts only to the left button.
            if (isActiveAndEnabled && interactable)
            {
                _OnClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool _bIsOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        /// <summary>Setting a different value raises onValueChanged.</summary>
        public bool isOn
        {
            get { return _bIsOn; }
            set
            {
                if (_bIsOn == value)
                {
                    return;
                }
                _bIsOn = value;
                onValueChanged.Invoke(_bIsOn);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button flips isOn; Unity's Toggle reacts only to the left button.
            if (isActiveAndEnabled && interactable)
            {
                isOn = !isOn;
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float _Value;
        private SliderEvent _OnValueChanged = new SliderEvent();

        public float minValue { get; set; } = 0f;
        public float maxValue { get; set; } = 1f;
        public bool wholeNumbers { get; set; }
        public RectTransform handleRect { get; set; }

        public SliderEvent onValueChanged
        {
            get { return _OnValueChanged; }
        }

        /// <summary>Clamped to minValue..maxValue (rounded when wholeNumbers); a change raises onValueChanged.</summary>
        public virtual float value
        {
            get { return _Value; }
            set
            {
                float newValue = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers)
                {
                    newValue = Mathf.Round(newValue);
                }
                if (_Value == newValue)
                {
                    return;
                }
                _Value = newValue;
                _OnValueChanged.Invoke(_Value);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        private float _Value;

        public float value
        {
            get { return _Value; }
            // Clamps as Unity does, but a change raises no event and moves no handle.
            set { _Value = Mathf.Clamp01(value); }
        }
    }

    /// <summary>Holds the scroll position; there is no layout pass to move the content.</summary>
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public Scrollbar horizontalScrollbar { get; set; }
        public Scrollbar verticalScrollbar { get; set; }
        public float verticalNormalizedPosition { get; set; }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        private string _Text = "";
        private OnChangeEvent _OnValueChanged = new OnChangeEvent();

        public OnChangeEvent onValueChanged
        {
            get { return _OnValueChanged; }
        }

        /// <summary>Setting a different text raises onValueChanged.</summary>
        public string text
        {
            get { return _Text; }
            set
            {
                string newText = value ?? "";
                if (_Text == newText)
                {
                    return;
                }
                _Text = newText;
                _OnValueChanged.Invoke(_Text);
            }
        }
    }
}
