// Stand-in for UnityEngine.UI's Graphic: colour and raycast target of a UI element (nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract partial class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        /// <summary>Whether a click can hit this element (EventSystem.SimulateClick).</summary>
        public bool raycastTarget = true;
    }
}
