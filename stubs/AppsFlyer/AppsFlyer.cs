// Stand-in for the AppsFlyer Unity SDK's AppsFlyer class (attribution and event tracking, which cannot reach its service here).
using System.Collections.Generic;
using System.Linq;

/// <summary>Prints the SDK settings, and records (in Events) and prints every tracked event.</summary>
public static partial class AppsFlyer
{
	public sealed partial class TrackedEvent
	{
		public readonly string Name;
		public readonly Dictionary<string, string> Values;

		internal TrackedEvent(string name, Dictionary<string, string> values)
		{
			Name = name;
			Values = new Dictionary<string, string>(values ?? new Dictionary<string, string>());
		}

		public override string ToString()
		{
			return Name + " {" + string.Join(", ", Values.Select(kv => kv.Key + "=" + kv.Value)) + "}";
		}
	}

	static readonly List<TrackedEvent> events = new List<TrackedEvent>();

	/// <summary>The events tracked so far, oldest first (a copy).</summary>
	public static TrackedEvent[] Events
	{
		get { lock (events) return events.ToArray(); }
	}

	public static void ClearEvents()
	{
		lock (events) events.Clear();
	}

	public static void setAppsFlyerKey(string key)
	{
		UnityEngine.Debug.Log("AppsFlyer: dev key set " + key);
	}

	public static void setAppID(string appId)
	{
		UnityEngine.Debug.Log("AppsFlyer: app id set " + appId);
	}

	/// <summary>Starts the SDK; no conversion-data callbacks arrive here (there is no install attribution).</summary>
	public static void init(string devKey, string callbackObject)
	{
		UnityEngine.Debug.Log("AppsFlyer: init dev key " + devKey + ", callbacks to " + callbackObject);
	}

	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		var e = new TrackedEvent(eventName, eventValues);
		lock (events) events.Add(e);
		UnityEngine.Debug.Log("AppsFlyer: event " + e);
	}
}
