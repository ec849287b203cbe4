// Stand-in for UnityEngine's Canvas: the root of a UI tree (UIPrinter prints what lies under one) and its sorting data.
namespace UnityEngine
{
    public partial class Canvas : Behaviour
    {
        public Camera worldCamera;
        public int sortingOrder;
        /// <summary>On a nested Canvas: its own sorting; also stops the click filter walk up the parents.</summary>
        public bool overrideSorting;
    }
}
