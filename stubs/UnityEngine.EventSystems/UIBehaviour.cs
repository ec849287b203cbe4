// Stand-in for UnityEngine.EventSystems.UIBehaviour, the base of the uGUI components.
namespace UnityEngine.EventSystems
{
    public abstract partial class UIBehaviour : MonoBehaviour
    {
        /// <summary>Enabled and its object active in the hierarchy.</summary>
        public bool IsActive()
        {
            return enabled && gameObject.activeInHierarchy;
        }
    }
}
