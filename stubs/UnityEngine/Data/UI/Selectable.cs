// Stand-in for uGUI's interactive controls (Selectable, Button, InputField): they keep their values and raise their
// UnityEvents when a value changes or a click/submit event is delivered to them (through ExecuteEvents or a direct call).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }

        public virtual bool IsInteractable()
        {
            return interactable;
        }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        private void Press()
        {
            if (IsActive() && IsInteractable())
            {
                onClick.Invoke();
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData == null || eventData.button == PointerEventData.InputButton.Left)
            {
                Press();
            }
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            Press();
        }
    }

    public class InputField : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public enum ContentType
        {
            Standard = 0,
            Autocorrected = 1,
            IntegerNumber = 2,
            DecimalNumber = 3,
            Alphanumeric = 4,
            Name = 5,
            EmailAddress = 6,
            Password = 7,
            Pin = 8,
            Custom = 9,
        }

        public class OnChangeEvent : UnityEvent<string>
        {
        }

        public class SubmitEvent : UnityEvent<string>
        {
        }

        private string mText = string.Empty;

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public Text textComponent { get; set; }
        public Graphic placeholder { get; set; }
        public int characterLimit { get; set; }
        public ContentType contentType { get; set; }
        public bool isFocused { get; private set; }

        public string text
        {
            get { return mText; }
            set { Set(value); }
        }

        /// <summary>
        /// Only the character limit is applied, and the content type is not checked, while Unity's
        /// InputField validates the characters against it.
        /// </summary>
        private void Set(string input)
        {
            string v = input ?? string.Empty;
            if (characterLimit > 0 && v.Length > characterLimit)
            {
                v = v.Substring(0, characterLimit);
            }
            if (v == mText)
            {
                return;
            }
            mText = v;
            if (textComponent != null)
            {
                textComponent.text = contentType == ContentType.Password || contentType == ContentType.Pin ? new string('*', v.Length) : v;
            }
            onValueChanged.Invoke(v);
        }

        public void ActivateInputField()
        {
            isFocused = IsActive() && IsInteractable();
        }

        public void DeactivateInputField()
        {
            if (isFocused)
            {
                isFocused = false;
                onEndEdit.Invoke(mText);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            ActivateInputField();
        }

        /// <summary>
        /// Submit only ends editing here, while Unity, when the field is not focused, activates it
        /// on the next update instead.
        /// </summary>
        public virtual void OnSubmit(BaseEventData eventData)
        {
            DeactivateInputField();
        }
    }
}
