// Stand-in for UnityEngine's Input (the Unity engine cannot run here): keys, mouse buttons 0 and 1, mouse axes fed by EngineHost.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Input
    {
        // host events waiting for the next frame
        static readonly List<KeyCode> s_PendingKeys = new List<KeyCode>();
        static readonly List<(int button, bool press)> s_PendingMouse = new List<(int, bool)>();

        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly bool[] s_MouseHeld = new bool[2];
        static int s_MouseDown = -1, s_MouseUp = -1; // the button that went down / up this frame
        static float s_MouseX, s_MouseY;
        static Vector3 s_MousePosition = new Vector3(540f, 960f, 0f);

        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }

        // Buttons 0 (a finger) and 1 (the right one) are fed by the host.
        public static bool GetMouseButton(int button) { return s_MouseHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return button == s_MouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == s_MouseUp; }

        public static Vector3 mousePosition { get { return s_MousePosition; } }

        /// <summary>"Mouse X"/"Mouse Y": the values the host set with Move; other axes 0.</summary>
        public static float GetAxis(string axisName)
        {
            return axisName == "Mouse X" ? s_MouseX : axisName == "Mouse Y" ? s_MouseY : 0f;
        }

        // ---- host side ----

        internal static void QueueKey(KeyCode key) { s_PendingKeys.Add(key); }
        internal static void QueueMouse(int button, bool press) { s_PendingMouse.Add((button, press)); }
        internal static void SetAxes(float x, float y) { s_MouseX = x; s_MouseY = y; }
        internal static void SetMousePosition(float x, float y) { s_MousePosition = new Vector3(x, y, 0f); }

        /// <summary>Frame start: a tapped key is down this frame only; one queued press/release is applied.</summary>
        internal static void AdvanceFrame()
        {
            s_Down.Clear();
            s_Down.UnionWith(s_PendingKeys);
            s_PendingKeys.Clear();
            // The pointer moves as the axes say (Unity's mouse axes are the pixel delta x 0.1).
            s_MousePosition += new Vector3(s_MouseX, s_MouseY, 0f) / 0.1f;
            s_MouseDown = s_MouseUp = -1;
            if (s_PendingMouse.Count == 0) return;
            (int button, bool press) = s_PendingMouse[0];
            s_PendingMouse.RemoveAt(0);
            if (press == s_MouseHeld[button]) return;
            s_MouseHeld[button] = press;
            if (press) s_MouseDown = button; else s_MouseUp = button;
        }

        internal static void Reset()
        {
            s_PendingKeys.Clear();
            s_PendingMouse.Clear();
            s_Down.Clear();
            s_MouseHeld[0] = s_MouseHeld[1] = false;
            s_MouseDown = s_MouseUp = -1;
            s_MouseX = s_MouseY = 0f;
            s_MousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        }
    }
}
