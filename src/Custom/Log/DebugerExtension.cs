/*
 * Extension methods on any object that format a message and pass it, with a tag, to Debuger's Log,
 * LogWarning or LogError. The tag comes from a public field named LOG_TAG on the caller's runtime
 * type, or else from that type's name. Every method carries Conditional("EnableLog"), so calls are
 * dropped at compile time unless that symbol is defined. Only the two Log overloads also check
 * Debuger.EnableLog at run time; warnings and errors are forwarded whatever that flag holds.
 */
using UnityEngine;
using System.Diagnostics;
using System.Reflection;

namespace Custom.Log
{
    /// <summary>
    /// Debug拓展计算
    /// </summary>
    public static class DebugerExtension
    {
        #region Log
        /// <summary>
        /// Log计算
        /// </summary>
        /// <param name="obj">日志输出的对象</param>
        /// <param name="message">日志内容</param>
        [Conditional("EnableLog")]
        public static void Log(this object obj, string message)
        {
            if (!Debuger.EnableLog)
            {
                return;
            }
            Debuger.Log(GetLogTag(obj), message);
        }

        /// <summary>
        /// Log计算(格式重载)
        /// </summary>
        /// <param name="obj">日志输出的对象</param>
        /// <param name="format">日志格式化内容</param>
        /// <param name="args">参数列表</param>
        [Conditional("EnableLog")]
        public static void Log(this object obj, string format, params object[] args)
        {
            if (!Debuger.EnableLog)
            {
                return;
            }
            // Formatting happens after the EnableLog check, so a disabled log skips the cost of
            // string.Format.
            string message = string.Format(format, args);
            Debuger.Log(GetLogTag(obj), message);
        }
        #endregion

        #region LogWarning
        /// <summary>
        /// LogWarning
        /// </summary>
        /// <param name="obj">日志输出的对象</param>
        /// <param name="message">日志内容</param>
        [Conditional("EnableLog")]
        public static void LogWarning(this object obj, string message)
        {
            Debuger.LogWarning(GetLogTag(obj), message);
        }

        /// <summary>
        /// LogWarning(格式重载)
        /// </summary>
        /// <param name="obj">日志输出的对象</param>
        /// <param name="format">日志格式化内容</param>
        /// <param name="args">参数列表</param>
        [Conditional("EnableLog")]
        public static void LogWarning(this object obj, string format, params object[] args)
        {
            // Formatting runs every time here; a format string whose placeholders outnumber args
            // throws FormatException before anything is logged.
            string message = string.Format(format, args);
            Debuger.LogWarning(GetLogTag(obj), message);
        }
        #endregion

        #region LogError
        /// <summary>
        /// LogError
        /// </summary>
        /// <param name="obj">日志输出的对象</param>
        /// <param name="message">日志内容</param>
        [Conditional("EnableLog")]
        public static void LogError(this object obj, string message)
        {
            Debuger.LogError(GetLogTag(obj), message);
        }

        /// <summary>
        /// LogError(格式重载)
        /// </summary>
        /// <param name="obj">日志输出的对象</param>
        /// <param name="format">日志格式化内容</param>
        /// <param name="args">参数列表</param>
        [Conditional("EnableLog")]
        public static void LogError(this object obj, string format, params object[] args)
        {
            string message = string.Format(format, args);
            Debuger.LogError(GetLogTag(obj), message);
        }
        #endregion
        /// <summary>
        /// 获取Log标签
        /// </summary>
        /// <param name="obj">对象</param>
        /// <returns></returns>
        static string GetLogTag(object obj)
        {
            // GetField with no binding flags finds only public fields, static or instance, so a
            // private LOG_TAG is ignored. For example, a class Player declaring public const
            // string LOG_TAG = "PL" gets the tag "PL", and without it gets "Player". A null obj
            // throws here, and a LOG_TAG field that is not a string fails the cast below.
            FieldInfo fieldInfo = obj.GetType().GetField("LOG_TAG");
            if (fieldInfo != null)
            {
                return (string)fieldInfo.GetValue(obj);
            }
            return obj.GetType().Name;
        }
    }
}
