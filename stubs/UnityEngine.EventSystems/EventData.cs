// Stand-in for UnityEngine.EventSystems' BaseEventData and PointerEventData: what a click handler receives.
namespace UnityEngine.EventSystems
{
    public abstract partial class AbstractEventData
    {
        protected bool m_Used;

        public virtual bool used { get { return m_Used; } }

        public virtual void Use() { m_Used = true; }

        public virtual void Reset() { m_Used = false; }
    }

    public partial class BaseEventData : AbstractEventData
    {
        private readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }

        public GameObject selectedObject { get; set; }
    }

    public partial class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
            eligibleForClick = false;
            pointerId = -1;
        }

        public GameObject pointerEnter { get; set; }
        /// <summary>The object that received the press (the handler found from the clicked object).</summary>
        public GameObject pointerPress { get; set; }
        /// <summary>The object actually clicked.</summary>
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public float clickTime { get; set; }
        public int clickCount { get; set; }
        public bool eligibleForClick { get; set; }
        public int pointerId { get; set; }
        public bool dragging { get; set; }
        public InputButton button { get; set; }
    }
}
