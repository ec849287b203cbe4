// Stand-in for UnityEngine.EventSystems' EventSystem: delivers a simulated click to UI handlers.
using System;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    internal static class EventSystem
    {
        /// <summary>
        /// A tap on `go`, as Unity's event system would deliver it. The hit is `go` (or, if its Graphic
        /// has raycastTarget off or is disabled, the nearest ancestor whose Graphic takes raycasts); it is
        /// refused when an ICanvasRaycastFilter on it or its parents (up to a Canvas with overrideSorting)
        /// says no, or when it is scaled to 0 on x or y (itself or a parent). Then OnPointerClick goes to
        /// the enabled IPointerClickHandlers of the first object up from the hit that has one.
        /// Returns whether a handler took it.
        /// </summary>
        internal static bool SimulateClick(GameObject go)
        {
            GameObject hit = go.GetComponent<Graphic>() == null ? go : null;
            for (Transform t = go.transform; hit == null && t != null; t = t.parent)
            {
                Graphic g = t.GetComponent<Graphic>();
                if (g != null && g.raycastTarget && g.IsActive()) hit = t.gameObject;
            }
            if (hit == null || !RaycastAllowed(hit.transform)) return false;
            for (Transform t = hit.transform; t != null; t = t.parent)
            {
                var handlers = t.gameObject.m_Components.Where(c => c is IPointerClickHandler && !c.m_Destroyed && (!(c is Behaviour b) || b.enabled)).ToList();
                foreach (IPointerClickHandler h in handlers)
                {
                    try { h.OnPointerClick(new PointerEventData()); }
                    catch (Exception ex) { Debug.LogException(ex); }
                }
                if (handlers.Count > 0) return true;
            }
            return false;
        }

        // Unity's Graphic.Raycast filter walk, and no area when scaled to 0.
        static bool RaycastAllowed(Transform hit)
        {
            for (Transform t = hit; t != null; t = t.parent)
            {
                if (t.localScale.x == 0f || t.localScale.y == 0f) return false;
            }
            Vector3 m = Input.mousePosition;
            for (Transform t = hit; t != null; t = t.parent)
            {
                foreach (Component c in t.m_GameObject.m_Components)
                {
                    if (c is ICanvasRaycastFilter filter && (!(c is Behaviour b) || b.enabled) && !filter.IsRaycastLocationValid(new Vector2(m.x, m.y), null)) return false;
                }
                Canvas canvas = t.GetComponent<Canvas>();
                if (canvas != null && canvas.overrideSorting) break;
            }
            return true;
        }
    }
}
