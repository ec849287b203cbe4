// Stand-in for the AppsFlyer Unity SDK's AppsFlyer class (attribution and event tracking, which cannot reach its service here).
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Keeps the SDK settings and records every tracked event (name and a copy of its values) in
/// Events, printing one line each. Thread-safe.
/// </summary>
public static partial class AppsFlyer
{
	public sealed partial class TrackedEvent
	{
		public readonly string Name;
		public readonly IReadOnlyDictionary<string, string> Values;

		public TrackedEvent(string name, IDictionary<string, string> values)
		{
			Name = name;
			Values = values == null ? new Dictionary<string, string>() : new Dictionary<string, string>(values);
		}

		public override string ToString()
		{
			return Name + " {" + string.Join(", ", Values.Select(kv => kv.Key + "=" + kv.Value)) + "}";
		}
	}

	static readonly object gate = new object();
	static readonly List<TrackedEvent> events = new List<TrackedEvent>();

	/// <summary>The dev key, app id and callback object name given so far (null until set).</summary>
	public static string DevKey { get; private set; }
	public static string AppId { get; private set; }
	public static string CallbackObjectName { get; private set; }
	public static bool IsInitialized { get; private set; }

	/// <summary>The events tracked so far, oldest first (a copy).</summary>
	public static TrackedEvent[] Events
	{
		get { lock (gate) return events.ToArray(); }
	}

	public static void ClearEvents()
	{
		lock (gate) events.Clear();
	}

	public static void setAppsFlyerKey(string key)
	{
		DevKey = key;
		UnityEngine.Debug.Log("AppsFlyer: dev key set " + key);
	}

	public static void setAppID(string appId)
	{
		AppId = appId;
		UnityEngine.Debug.Log("AppsFlyer: app id set " + appId);
	}

	/// <summary>Starts the SDK; conversion-data callbacks would go to the named object (none arrive here: there is no install attribution).</summary>
	public static void init(string devKey, string callbackObject)
	{
		DevKey = devKey;
		CallbackObjectName = callbackObject;
		IsInitialized = true;
		UnityEngine.Debug.Log("AppsFlyer: init dev key " + devKey + ", callbacks to " + callbackObject);
	}

	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		var e = new TrackedEvent(eventName, eventValues);
		lock (gate) events.Add(e);
		UnityEngine.Debug.Log("AppsFlyer: event " + e);
	}
}
