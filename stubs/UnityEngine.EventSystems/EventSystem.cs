// Stand-in for UnityEngine.EventSystems' EventSystem: delivers a simulated click (press, release, click) to UI handlers.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public partial class EventSystem : UIBehaviour
    {
        private static EventSystem s_Current;

        /// <summary>The last enabled EventSystem (may be null: clicks work without one).</summary>
        public static EventSystem current
        {
            get { return s_Current; }
            set { s_Current = value; }
        }

        private void OnEnable()
        {
            s_Current = this;
        }

        private void OnDisable()
        {
            if (ReferenceEquals(s_Current, this)) s_Current = null;
        }

        /// <summary>
        /// A tap on `go`, as Unity's event system would deliver it. The hit is `go` (or, if its
        /// Graphic has raycastTarget off or is disabled, the nearest ancestor whose Graphic takes
        /// raycasts); it is refused when an ICanvasRaycastFilter on it or its parents (up to a
        /// Canvas with overrideSorting) says no, e.g. a CanvasGroup with blocksRaycasts off, or when
        /// it is scaled to 0 on x or y (itself or a parent).
        /// Then OnPointerDown goes to the first object up from the hit with an IPointerDownHandler,
        /// OnPointerUp to that pressed object, and OnPointerClick to it when it is also the first
        /// object up from the hit with an IPointerClickHandler. Only active, enabled components get
        /// events. Returns whether a handler took it (a non-interactable Selectable does not count).
        /// </summary>
        public static bool SimulateClick(GameObject go)
        {
            GameObject hit = HitFor(go);
            if (hit == null) return false;
            Vector2 screenPoint = MousePoint();

            PointerEventData data = new PointerEventData(current);
            data.button = PointerEventData.InputButton.Left;
            data.position = screenPoint;
            data.pressPosition = screenPoint;
            data.pointerEnter = hit;
            data.rawPointerPress = hit;
            data.eligibleForClick = true;
            data.clickCount = 1;
            data.clickTime = Time.unscaledTime;
            data.pointerId = -1;

            bool got = false;
            GameObject press = null;
            for (Transform t = hit.transform; t != null; t = t.parent)
            {
                if (Execute<IPointerDownHandler>(t.gameObject, data, (h, d) => h.OnPointerDown(d), ref got))
                {
                    press = t.gameObject;
                    break;
                }
            }
            if (press == null) press = HandlerFrom<IPointerClickHandler>(hit);
            data.pointerPress = press;
            if (press == null) return got;

            Execute<IPointerUpHandler>(press, data, (h, d) => h.OnPointerUp(d), ref got);
            GameObject clickHandler = HandlerFrom<IPointerClickHandler>(hit);
            if (clickHandler != null && clickHandler == press && data.eligibleForClick)
                Execute<IPointerClickHandler>(press, data, (h, d) => h.OnPointerClick(d), ref got);
            data.pointerPress = null;
            data.rawPointerPress = null;
            return got;
        }

        /// <summary>Whether a click on go would hit something (see SimulateClick); for choosing among same-named objects.</summary>
        internal static bool IsHittable(GameObject go)
        {
            return HitFor(go) != null;
        }

        static GameObject HitFor(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return null;
            GameObject hit = FindHit(go);
            if (hit == null || ZeroScaled(hit.transform)) return null;
            if (!RaycastAllowed(hit, MousePoint())) return null;
            return hit;
        }

        // A UI element scaled to 0 (a way to hide it while it stays active) has no area to hit.
        static bool ZeroScaled(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                Vector3 s = t.localScale;
                if (s.x == 0f || s.y == 0f) return true;
            }
            return false;
        }

        static Vector2 MousePoint()
        {
            Vector3 m = Input.mousePosition;
            return new Vector2(m.x, m.y);
        }

        static GameObject FindHit(GameObject go)
        {
            Graphic own = go.GetComponent<Graphic>();
            if (own == null) return go;   // no Graphic: the named object itself is taken as hit
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                Graphic g = t.GetComponent<Graphic>();
                if (g != null && g.raycastTarget && g.IsActive()) return t.gameObject;
            }
            return null;
        }

        // Unity's Graphic.Raycast filter walk.
        static bool RaycastAllowed(GameObject hit, Vector2 sp)
        {
            bool ignoreParentGroups = false;
            bool continueTraversal = true;
            for (Transform t = hit.transform; t != null && continueTraversal; t = t.parent)
            {
                foreach (Component c in t.GetComponents<Component>())
                {
                    Canvas canvas = c as Canvas;
                    if (canvas != null && canvas.overrideSorting) continueTraversal = false;
                    ICanvasRaycastFilter filter = c as ICanvasRaycastFilter;
                    if (filter == null) continue;
                    Behaviour b = c as Behaviour;
                    if (b != null && !b.enabled) continue;
                    bool valid = true;
                    CanvasGroup group = c as CanvasGroup;
                    if (group != null)
                    {
                        if (!ignoreParentGroups && group.ignoreParentGroups)
                        {
                            ignoreParentGroups = true;
                            valid = filter.IsRaycastLocationValid(sp, null);
                        }
                        else if (!ignoreParentGroups)
                            valid = filter.IsRaycastLocationValid(sp, null);
                    }
                    else valid = CallFilter(filter, sp);
                    if (!valid) return false;
                }
            }
            return true;
        }

        static bool CallFilter(ICanvasRaycastFilter filter, Vector2 sp)
        {
            try { return filter.IsRaycastLocationValid(sp, null); }
            catch (Exception ex) { LogException(ex); return true; }
        }

        static List<T> Handlers<T>(GameObject go) where T : class, IEventSystemHandler
        {
            List<T> list = new List<T>();
            if (go == null) return list;
            foreach (Component c in go.GetComponents<Component>())
            {
                T h = c as T;
                if (h == null) continue;
                Behaviour b = c as Behaviour;
                if (b != null && !(b.enabled && b.gameObject.activeInHierarchy)) continue;
                list.Add(h);
            }
            return list;
        }

        static GameObject HandlerFrom<T>(GameObject go) where T : class, IEventSystemHandler
        {
            for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }

        // Sends to every handler T on go; exceptions are logged as Unity's ExecuteEvents does.
        static bool Execute<T>(GameObject go, PointerEventData data, Action<T, PointerEventData> send, ref bool got) where T : class, IEventSystemHandler
        {
            List<T> hs = Handlers<T>(go);
            foreach (T h in hs)
            {
                Selectable s = h as Selectable;
                // A Selectable's press/release only changes its look; a click counts when the Button takes it.
                if (s == null) got = true;
                else if (typeof(T) == typeof(IPointerClickHandler) && s.IsActive() && s.IsInteractable()) got = true;
                try { send(h, data); }
                catch (Exception ex) { LogException(ex); }
            }
            return hs.Count > 0;
        }

        static void LogException(Exception ex)
        {
            UnityEngine.Debug.LogException(ex);
        }
    }
}
