// Stand-in for UnityEngine's Canvas: the root of a UI tree (UIPrinter prints what lies under one) and its sorting data.
namespace UnityEngine
{
    public partial class Canvas : Behaviour
    {
        [SerializeField] private Camera m_Camera;
        [SerializeField] private int m_SortingOrder;
        [SerializeField] private bool m_OverrideSorting;

        public Camera worldCamera
        {
            get { return m_Camera; }
            set { m_Camera = value; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        /// <summary>On a nested Canvas: its own sorting; also stops the click filter walk up the parents.</summary>
        public bool overrideSorting
        {
            get { return m_OverrideSorting; }
            set { m_OverrideSorting = value; }
        }
    }
}
