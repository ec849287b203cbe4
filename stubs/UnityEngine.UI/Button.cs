// Stand-in for UnityEngine.UI's Button: a click (EventSystem.SimulateClick) invokes onClick when active and interactable.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Button : Selectable, IPointerClickHandler
    {
        public partial class ButtonClickedEvent : UnityEvent { }

        // Runtime listeners belong to this component only: a copy made by Instantiate (which may copy
        // these fields as they are) sees another owner and starts with an empty event, as in Unity.
        private ButtonClickedEvent m_OnClickEvent;
        private Button m_OnClickOwner;

        public ButtonClickedEvent onClick
        {
            get
            {
                if (m_OnClickEvent == null || !ReferenceEquals(m_OnClickOwner, this))
                {
                    m_OnClickEvent = new ButtonClickedEvent();
                    m_OnClickOwner = this;
                }
                return m_OnClickEvent;
            }
            set
            {
                m_OnClickEvent = value;
                m_OnClickOwner = this;
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
            if (!IsActive() || !IsInteractable()) return;
            onClick.Invoke();
        }
    }
}
