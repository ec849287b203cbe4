// Stand-in for UnityEngine's ICanvasRaycastFilter: a component that can refuse clicks on its UI element.
namespace UnityEngine
{
    public partial interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}
