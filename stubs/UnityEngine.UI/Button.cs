// Stand-in for UnityEngine.UI's Button: a click (EventSystem.SimulateClick) invokes onClick when active.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Button : Selectable, IPointerClickHandler
    {
        public partial class ButtonClickedEvent : UnityEvent { }

        /// <summary>Runtime listeners of this component only (Instantiate does not copy them, as in Unity).</summary>
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive()) onClick.Invoke();
        }
    }
}
