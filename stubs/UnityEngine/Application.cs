// Stand-in for UnityEngine's Application and RuntimePlatform (the Unity engine cannot run here): an Android player.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Application
    {
        static readonly List<string> s_OpenedUrls = new List<string>();

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        /// <summary>EngineHost.DataPath (env GAME_DATA_PATH, else ./Data).</summary>
        public static string dataPath { get { return EngineHost.DataPath; } }

        public static string version { get { return "1.0"; } }

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>The URLs OpenURL was given, in order.</summary>
        public static IList<string> OpenedURLs { get { return s_OpenedUrls.AsReadOnly(); } }

        public static void OpenURL(string url)
        {
            s_OpenedUrls.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Every Debug line, as Unity reports it.</summary>
        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, LogType type)
        {
            logMessageReceived?.Invoke(condition, string.Empty, type);
        }

        internal static void Reset()
        {
            s_OpenedUrls.Clear();
            targetFrameRate = -1;
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }

    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4
    }
}
