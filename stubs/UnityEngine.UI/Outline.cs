// Stand-in for UnityEngine.UI's Shadow and Outline: text effect settings held as data.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Shadow : UIBehaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance = new Vector2(1f, -1f);
    }

    public partial class Outline : Shadow
    {
    }
}
