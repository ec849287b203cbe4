// Stand-in for UnityEngine's Input (the Unity engine cannot run here): keys, mouse buttons, mouse axes fed by EngineHost.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Input
    {
        // host events waiting for the next frame
        static readonly List<KeyCode> s_PendingKeys = new List<KeyCode>();
        static readonly List<KeyValuePair<int, bool>> s_PendingMouse = new List<KeyValuePair<int, bool>>();

        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        static readonly bool[] s_MouseHeld = new bool[3];
        static readonly bool[] s_MouseDown = new bool[3];
        static readonly bool[] s_MouseUp = new bool[3];
        static float s_MouseX, s_MouseY;
        static Vector3 s_MousePosition = new Vector3(540f, 960f, 0f);

        public static bool simulateMouseWithTouches { get; set; } = true;
        public static bool multiTouchEnabled { get; set; } = true;

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key) || MouseKey(key, s_MouseHeld); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key) || MouseKey(key, s_MouseDown); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key) || MouseKey(key, s_MouseUp); }

        static bool MouseKey(KeyCode key, bool[] state)
        {
            int b = (int)key - (int)KeyCode.Mouse0;
            return b >= 0 && b < 3 && state[b];
        }

        public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && s_MouseHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && s_MouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && s_MouseUp[button]; }

        public static Vector3 mousePosition { get { return s_MousePosition; } }

        public static bool anyKey { get { return s_Held.Count > 0 || s_MouseHeld[0] || s_MouseHeld[1] || s_MouseHeld[2]; } }
        public static bool anyKeyDown { get { return s_Down.Count > 0 || s_MouseDown[0] || s_MouseDown[1] || s_MouseDown[2]; } }

        /// <summary>One finger while mouse button 0 is held (a touch device).</summary>
        public static int touchCount { get { return s_MouseHeld[0] ? 1 : 0; } }

        /// <summary>"Mouse X"/"Mouse Y": the values the host set with Move; other axes 0.</summary>
        public static float GetAxis(string axisName)
        {
            if (axisName == "Mouse X") return s_MouseX;
            if (axisName == "Mouse Y") return s_MouseY;
            return 0f;
        }

        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

        // ---- host side ----

        internal static void QueueKey(KeyCode key) { s_PendingKeys.Add(key); }

        internal static void QueueMouse(int button, bool press)
        {
            if (button < 0 || button > 2) return;
            s_PendingMouse.Add(new KeyValuePair<int, bool>(button, press));
        }

        internal static void SetAxes(float x, float y) { s_MouseX = x; s_MouseY = y; }

        internal static void SetMousePosition(float x, float y) { s_MousePosition = new Vector3(x, y, 0f); }

        /// <summary>Frame start: a tapped key is down (and held) this frame and up the next;
        /// one queued press/release per button is applied.</summary>
        internal static void AdvanceFrame()
        {
            s_Up.Clear();
            foreach (KeyCode k in s_Held) s_Up.Add(k);
            s_Held.Clear();
            s_Down.Clear();
            foreach (KeyCode k in s_PendingKeys)
            {
                s_Down.Add(k);
                s_Held.Add(k);
            }
            s_PendingKeys.Clear();
            s_Up.ExceptWith(s_Held);
            // The pointer moves as the axes say (Unity's mouse axes are the pixel delta x 0.1).
            s_MousePosition += new Vector3(s_MouseX, s_MouseY, 0f) / 0.1f;

            for (int b = 0; b < 3; b++)
            {
                s_MouseDown[b] = false;
                s_MouseUp[b] = false;
                int i = s_PendingMouse.FindIndex(e => e.Key == b);
                if (i < 0) continue;
                bool press = s_PendingMouse[i].Value;
                s_PendingMouse.RemoveAt(i);
                if (press && !s_MouseHeld[b])
                {
                    s_MouseHeld[b] = true;
                    s_MouseDown[b] = true;
                }
                else if (!press && s_MouseHeld[b])
                {
                    s_MouseHeld[b] = false;
                    s_MouseUp[b] = true;
                }
            }
        }

        internal static void Reset()
        {
            s_PendingKeys.Clear();
            s_PendingMouse.Clear();
            s_Down.Clear();
            s_Held.Clear();
            s_Up.Clear();
            for (int b = 0; b < 3; b++) { s_MouseHeld[b] = s_MouseDown[b] = s_MouseUp[b] = false; }
            s_MouseX = s_MouseY = 0f;
            s_MousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            simulateMouseWithTouches = true;
        }
    }
}
