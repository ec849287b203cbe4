// Stand-in for UnityEngine.EventSystems' click handler interface and the PointerEventData it receives.
namespace UnityEngine.EventSystems
{
    public partial interface IEventSystemHandler { }
    public partial interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    /// <summary>What a click handler receives (a left-button tap; the handlers here read nothing from it).</summary>
    public partial class PointerEventData
    {
        internal PointerEventData() { }
    }
}
