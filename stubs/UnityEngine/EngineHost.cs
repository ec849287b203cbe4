// Stand-in for the Unity player loop (the Unity engine cannot run here): the host (play/, tests) drives frames, input and the text screen.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>The host side of the engine stand-in: Reset, Step/Run frames, feed input, click, show the UI.</summary>
    public static partial class EngineHost
    {
        static string s_DataPath;

        /// <summary>Application.dataPath; default env GAME_DATA_PATH, else ./Data.</summary>
        public static string DataPath
        {
            get
            {
                if (s_DataPath != null) return s_DataPath;
                string env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                return string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "Data") : env;
            }
            set { s_DataPath = value; }
        }

        /// <summary>Empties the scene (no messages), Time, Input, coroutines, pending destroys, loaded
        /// assets; PlayerPrefs reads its file again; DOTween and physics stand-ins reset.</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.SceneObjects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
            }
            GameObject.s_Roots.Clear();
            Lifecycle.Reset();
            Coroutines.Reset();
            Time.Reset();
            Input.Reset();
            Application.Reset();
            Resources.ClearCache();
            PlayerPrefs.Reload();
            Guard(DG.Tweening.DOTweenEngine.Reset);
            Guard(PhysicsWorld.Reset);
        }

        /// <summary>One frame of dt seconds (see the frame order in the README).</summary>
        public static void Step(float dt)
        {
            Input.AdvanceFrame();
            Time.Advance(dt);
            Guard(Lifecycle.StartAndUpdate);
            Guard(Coroutines.Resume);
            Guard(PhysicsWorld.Step);
            Guard(() => DG.Tweening.DOTweenEngine.Step(Time.deltaTime));
            Guard(() => Lifecycle.SendAll("LateUpdate"));
            Guard(Lifecycle.ProcessDestroys);
        }

        /// <summary>Frames of dt until seconds have passed (at least one frame when seconds &gt; 0).</summary>
        public static void Run(float seconds, float dt = 1f / 30f)
        {
            int frames = (int)Math.Ceiling(seconds / dt - 1e-4);
            for (int i = 0; i < frames; i++) Step(dt);
        }

        /// <summary>GetKeyDown on the next frame.</summary>
        public static void Key(KeyCode key) { Input.QueueKey(key); }

        /// <summary>A mouse button (0, a finger, or 1, the right one) goes down on the next frame and stays down until Release.</summary>
        public static void Press(int button = 0) { Input.QueueMouse(button, true); }
        public static void Release(int button = 0) { Input.QueueMouse(button, false); }

        /// <summary>"Mouse X"/"Mouse Y" axis values for the following frames until changed.</summary>
        public static void Move(float dx, float dy) { Input.SetAxes(dx, dy); }

        /// <summary>Input.mousePosition (screen pixels, origin bottom left).</summary>
        public static void MouseAt(float x, float y) { Input.SetMousePosition(x, y); }

        /// <summary>Clicks the active object at that path from a root, or of that name (the last one in
        /// hierarchy order, i.e. the topmost drawn); false when there is none or nothing handled it.</summary>
        public static bool Click(string nameOrPath)
        {
            GameObject go = Find(nameOrPath);
            if (go == null) return false;
            try
            {
                return UnityEngine.EventSystems.EventSystem.SimulateClick(go);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                return false;
            }
        }

        /// <summary>Types text into the InputField of the object found as Click finds it (replacing its
        /// value, as typing into a selected field does); false when there is none.</summary>
        public static bool Type(string nameOrPath, string text)
        {
            GameObject go = Find(nameOrPath);
            UnityEngine.UI.InputField field = go != null ? go.GetComponent<UnityEngine.UI.InputField>() : null;
            if (field == null) return false;
            field.text = text;
            return true;
        }

        /// <summary>The visible UI and lines as text (UnityEngine.UI.UIPrinter.Print()).</summary>
        public static string Show()
        {
            return UnityEngine.UI.UIPrinter.Print();
        }

        /// <summary>`NAME-OR-PATH: (x, y, z)`, the world position of the object found as Click finds it; null when there is none.</summary>
        public static string Where(string nameOrPath)
        {
            GameObject go = Find(nameOrPath);
            return go == null ? null : nameOrPath + ": " + go.transform.position;
        }

        /// <summary>The active object at that path from a root, or of that name (the last one in
        /// hierarchy order, i.e. the topmost drawn); null when there is none.</summary>
        static GameObject Find(string nameOrPath)
        {
            System.Collections.Generic.List<GameObject> found = GameObject.FindAllActive(nameOrPath);
            if (found.Count == 0) return null;
            GameObject go = found[found.Count - 1];
            string[] parts = nameOrPath.Trim('/').Split('/');
            if (parts.Length > 1)
            {
                // a full path from a root wins over a partial one
                GameObject rooted = found.FindLast(g => GameObject.Depth(g) == parts.Length - 1);
                if (rooted != null) go = rooted;
            }
            return go;
        }

        static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }
    }
}
