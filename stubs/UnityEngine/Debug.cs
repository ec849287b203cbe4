// Stand-in for UnityEngine's Debug (the Unity engine cannot run here): one line per message on Console.Out.
using System;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    /// <summary>Log prints the message; LogWarning prefixes "[W] ", LogError/LogException "[E] ".</summary>
    public static partial class Debug
    {
        static readonly object s_Lock = new object();

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }

        /// <summary>"[E] Type: message (at Class.Method in file:line)" with the exception's top frame.</summary>
        public static void LogException(Exception ex)
        {
            StackFrame f = new StackTrace(ex, true).GetFrame(0);
            System.Reflection.MethodBase m = f?.GetMethod();
            string where = m == null ? null : m.DeclaringType?.FullName + "." + m.Name + (f.GetFileName() == null ? "" : " in " + Path.GetFileName(f.GetFileName()) + ":" + f.GetFileLineNumber());
            Write(LogType.Exception, ex.GetType().Name + ": " + ex.Message + (where == null ? "" : " (at " + where + ")"));
        }

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            lock (s_Lock)
            {
                Console.Out.WriteLine((type == LogType.Log ? "" : type == LogType.Warning ? "[W] " : "[E] ") + text);
                Console.Out.Flush();
            }
            Application.RaiseLog(text, type);
        }
    }
}
