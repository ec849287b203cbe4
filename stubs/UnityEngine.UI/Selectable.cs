// Stand-in for UnityEngine.UI's Selectable: the base of the controls (every control is interactable here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Selectable : UIBehaviour
    {
    }
}
