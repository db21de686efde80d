// Stand-in for the Unity engine's UnityEngine.UI controls: Selectable, Button, Toggle, Slider and InputField hold
// their values and fire their events (a Button's onClick when submitted, a Toggle's or Slider's onValueChanged
// when its value changes, an InputField's onEndEdit on Return); nothing is drawn.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }

        public virtual bool IsInteractable() => m_Interactable;

        /// <summary>Makes this the event system's selected object.</summary>
        public virtual void Select()
        {
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    public class Button : Selectable, ISubmitHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable()) m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();


        /// <summary>Clamped to the slider's range; a change fires onValueChanged.</summary>
        public float value
        {
            get => m_Value;
            set
            {
                float clamped = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (m_Value == clamped) return;
                m_Value = clamped;
                m_OnValueChanged.Invoke(clamped);
            }
        }
    }

    /// <summary>While it is on screen it takes the keyboard's typed text into its text component (a
    /// backspace, '\b', deletes the last character); a released Return ends the edit (onEndEdit, in
    /// data "m_OnEndEdit", with the text).</summary>
    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] Text m_TextComponent;
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();

        public Text textComponent { get => m_TextComponent; set => m_TextComponent = value; }

        void Update()
        {
            if (!(GetComponentInParent<Canvas>() is Canvas canvas) || !canvas.isActiveAndEnabled) return;
            foreach (char c in Input.inputString)
                m_TextComponent.text = c != '\b' ? m_TextComponent.text + c : m_TextComponent.text.Substring(0, Math.Max(0, m_TextComponent.text.Length - 1));
            if (Input.GetKeyUp(KeyCode.Return)) m_OnEndEdit.Invoke(m_TextComponent.text);
        }
    }
}
