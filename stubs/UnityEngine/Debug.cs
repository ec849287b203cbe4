// Stand-in for UnityEngine's Debug (the Unity engine cannot run here): one line per message on Console.Out.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    /// <summary>Log prints the message; LogWarning prefixes "[W] ", LogError/LogException/failed Assert "[E] ".</summary>
    public static partial class Debug
    {
        static readonly object s_Lock = new object();

        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }

        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogFormat(Object context, string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogWarningFormat(Object context, string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
        public static void LogErrorFormat(Object context, string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }

        /// <summary>"[E] Type: message (at Class.Method in file:line)" with the exception's top frame.</summary>
        public static void LogException(Exception exception) { LogException(exception, null); }

        public static void LogException(Exception exception, Object context)
        {
            if (exception == null) return;
            Write(LogType.Exception, Describe(exception));
        }

        public static void Assert(bool condition)
        {
            if (!condition) Write(LogType.Assert, "Assertion failed");
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition) Write(LogType.Assert, "Assertion failed: " + message);
        }

        public static void Assert(bool condition, object message, Object context) { Assert(condition, message); }

        public static void AssertFormat(bool condition, string format, params object[] args)
        {
            if (!condition) Write(LogType.Assert, "Assertion failed: " + string.Format(format, args));
        }

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }

        public static void Break() { }

        internal static string Describe(Exception ex)
        {
            string text = ex.GetType().Name + ": " + ex.Message;
            string frame = TopFrame(ex);
            return frame == null ? text : text + " (at " + frame + ")";
        }

        static string TopFrame(Exception ex)
        {
            try
            {
                StackTrace st = new StackTrace(ex, true);
                for (int i = 0; i < st.FrameCount; i++)
                {
                    StackFrame f = st.GetFrame(i);
                    System.Reflection.MethodBase m = f.GetMethod();
                    if (m == null) continue;
                    string where = (m.DeclaringType == null ? "" : m.DeclaringType.FullName + ".") + m.Name;
                    string file = f.GetFileName();
                    if (file != null) where += " in " + Path.GetFileName(file) + ":" + f.GetFileLineNumber().ToString(CultureInfo.InvariantCulture);
                    return where;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "[W] " : "[E] ";
            lock (s_Lock)
            {
                Console.Out.WriteLine(prefix + text);
                Console.Out.Flush();
            }
            try
            {
                Application.RaiseLog(text, string.Empty, type);
            }
            catch (Exception)
            {
            }
        }
    }
}
