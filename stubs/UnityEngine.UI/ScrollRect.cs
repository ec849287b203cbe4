// Stand-in for UnityEngine.UI's ScrollRect: holds its content and inertia settings (no dragging is simulated).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class ScrollRect : UIBehaviour
    {
        [SerializeField] private RectTransform m_Content;
        [SerializeField] private float m_DecelerationRate = 0.135f;
        private Vector2 m_Velocity;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public float decelerationRate
        {
            get { return m_DecelerationRate; }
            set { m_DecelerationRate = value; }
        }

        public Vector2 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        public virtual void StopMovement()
        {
            m_Velocity = new Vector2(0f, 0f);
        }
    }
}
