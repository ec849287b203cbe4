// Stand-in for UnityEngine's Application and RuntimePlatform (the Unity engine cannot run here): an Android player.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static partial class Application
    {
        static readonly List<string> s_OpenedUrls = new List<string>();

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return true; } }

        /// <summary>EngineHost.DataPath (env GAME_DATA_PATH, else ./Data).</summary>
        public static string dataPath { get { return EngineHost.DataPath; } }

        /// <summary>Env GAME_PERSISTENT_PATH, else ./Persistent.</summary>
        public static string persistentDataPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH");
                return string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "Persistent") : env;
            }
        }

        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

        public static string version { get { return "1.0"; } }
        public static string productName { get { return "Archery"; } }
        public static string identifier { get { return "com.archery.game"; } }
        public static string unityVersion { get { return "2019.4.0f1"; } }

        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        /// <summary>The URLs OpenURL was given, in order.</summary>
        public static IList<string> OpenedURLs { get { return s_OpenedUrls.AsReadOnly(); } }

        /// <summary>Records the URL and prints "Application.OpenURL: url".</summary>
        public static void OpenURL(string url)
        {
            s_OpenedUrls.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }

        /// <summary>True once Quit was called.</summary>
        public static bool QuitRequested { get; private set; }

        public static void Quit() { Quit(0); }

        public static void Quit(int exitCode)
        {
            QuitRequested = true;
            Debug.Log("Application.Quit");
        }

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Every Debug line, as Unity reports it.</summary>
        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback h = logMessageReceived;
            if (h != null) h(condition, stackTrace, type);
        }

        internal static void Reset()
        {
            s_OpenedUrls.Clear();
            QuitRequested = false;
            targetFrameRate = -1;
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }
}
