// Stand-in for UnityEngine.UI's ScrollRect: holds its content and inertia setting (no dragging is simulated).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public float decelerationRate = 0.135f;
    }
}
