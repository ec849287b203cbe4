using UnityEngine;

namespace Custom.Log
{
    /// <summary>
    /// Tagged log lines, printed through Debug.
    /// </summary>
    public static class Debuger
    {
        // Switches DebugerExtension's Log calls off at run time.
        public static bool EnableLog = true;

        public static void Log(string tag, string message)
        {
            Debug.Log("[" + tag + "] " + message);
        }

        public static void LogWarning(string tag, string message)
        {
            Debug.LogWarning("[" + tag + "] " + message);
        }

        public static void LogError(string tag, string message)
        {
            Debug.LogError("[" + tag + "] " + message);
        }
    }
}
