// Stand-in for UnityEngine's RectTransform (the Unity engine cannot run here): anchors, sizeDelta, offsets, rect.
namespace UnityEngine
{
    /// <summary>A Transform laid out in its parent's rect: the pivot (the centre) sits at anchoredPosition from the
    /// anchor reference point. A RectTransform whose parent is not a RectTransform (a Canvas root)
    /// measures sizeDelta (give a root Canvas sizeDelta = (1080, 1920)).</summary>
    public sealed partial class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        internal Vector2 m_AnchoredPosition = Vector2.zero;

        internal RectTransform() { }

        /// <summary>Local rect around the pivot: size = parent size x (anchorMax - anchorMin) + sizeDelta.</summary>
        Vector2 Size
        {
            get
            {
                Vector2 ps = m_Parent is RectTransform p ? p.Size : Vector2.zero;
                return new Vector2(ps.x * (anchorMax.x - anchorMin.x) + sizeDelta.x, ps.y * (anchorMax.y - anchorMin.y) + sizeDelta.y);
            }
        }

        /// <summary>The point in the parent's local space that anchoredPosition is measured from.</summary>
        Vector2 AnchorReference()
        {
            Vector2 ps = m_Parent is RectTransform p ? p.Size : Vector2.zero;
            return new Vector2(ps.x * ((anchorMin.x + anchorMax.x) * 0.5f - 0.5f), ps.y * ((anchorMin.y + anchorMax.y) * 0.5f - 0.5f));
        }

        internal override Vector3 GetLocalPositionInternal()
        {
            Vector2 a = AnchorReference();
            return new Vector3(a.x + m_AnchoredPosition.x, a.y + m_AnchoredPosition.y, m_LocalPosition.z);
        }

        internal override void SetLocalPositionInternal(Vector3 v)
        {
            Vector2 a = AnchorReference();
            m_AnchoredPosition = new Vector2(v.x - a.x, v.y - a.y);
            m_LocalPosition = new Vector3(0f, 0f, v.z);
        }

        /// <summary>Lower left corner relative to the lower left anchor.</summary>
        public Vector2 offsetMin
        {
            get { return m_AnchoredPosition - sizeDelta * 0.5f; }
            set
            {
                Vector2 d = value - offsetMin;
                sizeDelta -= d;
                m_AnchoredPosition += d * 0.5f;
            }
        }

        /// <summary>Upper right corner relative to the upper right anchor.</summary>
        public Vector2 offsetMax
        {
            get { return m_AnchoredPosition + sizeDelta * 0.5f; }
            set
            {
                Vector2 d = value - offsetMax;
                sizeDelta += d;
                m_AnchoredPosition += d * 0.5f;
            }
        }
    }
}
