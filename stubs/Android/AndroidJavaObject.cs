// Stand-in for UnityEngine's AndroidJavaObject (the bridge to Java objects on an Android device; there is no device here).
namespace UnityEngine
{
	/// <summary>
	/// A Java object on a stand-in device that prints each call. The device has the game's vibrator
	/// plugin: Vibrate(ms) vibrates and answers true; any other method answers default, with a warning.
	/// </summary>
	public partial class AndroidJavaObject
	{
		readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Debug.Log("Android: new " + className + "(" + string.Join(", ", args) + ")");
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			string call = "Android: " + className + "." + methodName + "(" + string.Join(", ", args) + ")";
			if (className == "com.fenrerel.Vibrator.library.Unity2AndriodVibrator" && methodName == "Vibrate" && args.Length == 1 && args[0] is int && true is ReturnType answer)
			{
				Debug.Log(call + " -> True");
				return answer;
			}
			Debug.LogWarning(call + ": no such method on the device, answered default");
			return default(ReturnType);
		}
	}
}
