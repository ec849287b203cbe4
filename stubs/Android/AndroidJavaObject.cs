// Stand-in for UnityEngine's AndroidJavaObject (the bridge to Java objects on an Android device; there is no device here).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// A Java object on a stand-in device. Every Call is recorded in Calls (class, method,
	/// arguments) and printed. The device answers the methods the game's native plugins have:
	/// Unity2AndriodVibrator.Vibrate(ms) vibrates (recorded in Vibrations) and returns true;
	/// GetIDFA() returns this device's advertising id (one per process). Any other method is
	/// unknown to the device: it is recorded and answers default(T), with a warning.
	/// </summary>
	public partial class AndroidJavaObject
	{
		public sealed partial class JavaCall
		{
			public readonly string ClassName;
			public readonly string Method;
			public readonly object[] Args;

			public JavaCall(string className, string method, object[] args)
			{
				ClassName = className;
				Method = method;
				Args = args ?? new object[0];
			}

			public override string ToString()
			{
				return ClassName + "." + Method + "(" + string.Join(", ", Args.Select(a => a == null ? "null" : a.ToString())) + ")";
			}
		}

		public const string VibratorClass = "com.fenrerel.Vibrator.library.Unity2AndriodVibrator";

		static readonly object gate = new object();
		static readonly List<JavaCall> calls = new List<JavaCall>();
		static readonly List<int> vibrations = new List<int>();
		static readonly string advertisingId = Guid.NewGuid().ToString();

		readonly string className;

		/// <summary>Every call made on any AndroidJavaObject, oldest first (a copy).</summary>
		public static JavaCall[] Calls
		{
			get { lock (gate) return calls.ToArray(); }
		}

		/// <summary>The vibrations the device made, in milliseconds, oldest first (a copy).</summary>
		public static int[] Vibrations
		{
			get { lock (gate) return vibrations.ToArray(); }
		}

		public static void ClearCalls()
		{
			lock (gate)
			{
				calls.Clear();
				vibrations.Clear();
			}
		}

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Debug.Log("Android: new " + className + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a == null ? "null" : a.ToString())) + ")");
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			var call = new JavaCall(className, methodName, args);
			object answer = null;
			bool known = true;
			lock (gate)
			{
				calls.Add(call);
				if (className == VibratorClass && methodName == "Vibrate" && call.Args.Length == 1 && call.Args[0] is int ms)
				{
					vibrations.Add(ms);
					answer = true;
				}
				else if (className == VibratorClass && methodName == "GetIDFA" && call.Args.Length == 0)
					answer = advertisingId;
				else
					known = false;
			}
			if (known)
				Debug.Log("Android: " + call + " -> " + answer);
			else
				Debug.LogWarning("Android: " + call + ": no such method on the device, answered default");
			return answer is ReturnType r ? r : default(ReturnType);
		}
	}
}
