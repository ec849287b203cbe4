// Stand-in for MoPub Unity SDK's MoPubManager (the SDK's scene object that relays its callbacks as static events) and for the ad network behind it.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The SDK object, made on first use; its state goes with the scene. Answers come on the frame loop in
/// real time (ads play while the game is paused): the SDK initialises after 1 s; a banner loads and shows
/// after 1 s; an interstitial loads after 1.5 s and, once shown, is dismissed 2 s later; a rewarded video
/// loads after 2 s and, once shown, grants its reward 3 s later and closes 0.5 s after that (shown
/// without a loaded video, it fails to play). Calls before the SDK is initialised, or for an ad unit
/// whose plugin was not loaded, are ignored with a log line, as the SDK does.
/// </summary>
public partial class MoPubManager : MonoBehaviour
{
	const string RewardLabel = "Reward";   // the rewarded unit's currency name and amount
	const float RewardAmount = 1f;

	public static event Action<string> OnSdkInitalizedEvent;

	public static event Action<MoPubBase.Consent.Status, MoPubBase.Consent.Status, bool> OnConsentStatusChangedEvent;
	public static event Action OnConsentDialogLoadedEvent;
	public static event Action<string> OnConsentDialogFailedEvent;
	public static event Action OnConsentDialogShownEvent;

	public static event Action<string, float> OnAdLoadedEvent;
	public static event Action<string, string> OnAdFailedEvent;
	public static event Action<string> OnAdClickedEvent;
	public static event Action<string> OnAdExpandedEvent;
	public static event Action<string> OnAdCollapsedEvent;

	public static event Action<string> OnInterstitialLoadedEvent;
	public static event Action<string, string> OnInterstitialFailedEvent;
	public static event Action<string> OnInterstitialShownEvent;
	public static event Action<string> OnInterstitialClickedEvent;
	public static event Action<string> OnInterstitialDismissedEvent;
	public static event Action<string> OnInterstitialExpiredEvent;

	public static event Action<string> OnRewardedVideoLoadedEvent;
	public static event Action<string, string> OnRewardedVideoFailedEvent;
	public static event Action<string> OnRewardedVideoExpiredEvent;
	public static event Action<string> OnRewardedVideoShownEvent;
	public static event Action<string> OnRewardedVideoClickedEvent;
	public static event Action<string, string> OnRewardedVideoFailedToPlayEvent;
	public static event Action<string, string, float> OnRewardedVideoReceivedRewardEvent;
	public static event Action<string> OnRewardedVideoClosedEvent;
	public static event Action<string> OnRewardedVideoLeavingApplicationEvent;

	internal sealed class AdUnit
	{
		public bool loading, loaded;
	}

	static MoPubManager instance;

	internal bool initialized;
	bool initializing;
	internal readonly Dictionary<string, AdUnit> interstitials = new Dictionary<string, AdUnit>();
	internal readonly Dictionary<string, AdUnit> rewardedVideos = new Dictionary<string, AdUnit>();
	readonly HashSet<string> banners = new HashSet<string>();

	/// <summary>The SDK object of the current scene, or null (reads do not make one).</summary>
	internal static MoPubManager Current
	{
		get { return instance == null ? null : instance; }
	}

	/// <summary>The SDK object of the current scene, made when missing.</summary>
	internal static MoPubManager Sdk
	{
		get
		{
			if (instance == null) instance = new GameObject("MoPubManager").AddComponent<MoPubManager>();
			return instance;
		}
	}

	static void After(float seconds, Action action)
	{
		Later.Get().After(seconds, action);
	}

	static void Log(string line)
	{
		Debug.Log("MoPub: " + line);
	}

	internal void InitializeSdk(string adUnitId)
	{
		if (initialized || initializing)
		{
			Log("InitializeSdk " + adUnitId + " ignored: " + (initialized ? "already initialized" : "initialization in progress"));
			return;
		}
		initializing = true;
		Log("initializing SDK with " + adUnitId);
		After(1f, () => {
			initializing = false;
			initialized = true;
			Log("SDK initialized " + adUnitId);
			OnSdkInitalizedEvent?.Invoke(adUnitId);
		});
	}

	internal void LoadPlugins(Dictionary<string, AdUnit> units, string[] adUnitIds, string kind)
	{
		foreach (string id in adUnitIds)
		{
			if (!units.ContainsKey(id))
				units[id] = new AdUnit();
			Log(kind + " plugin loaded " + id);
		}
	}

	bool Usable(Dictionary<string, AdUnit> units, string adUnitId, string call, out AdUnit unit)
	{
		unit = null;
		string why = !initialized ? "SDK not initialized" : !units.TryGetValue(adUnitId, out unit) ? "no plugin was loaded for the ad unit" : null;
		if (why != null)
			Log(call + " " + adUnitId + " ignored: " + why);
		return why == null;
	}

	internal void CreateBanner(string adUnitId, MoPubBase.AdPosition position)
	{
		if (!initialized || !banners.Add(adUnitId))
		{
			Log("CreateBanner " + adUnitId + " ignored: " + (initialized ? "banner already created" : "SDK not initialized"));
			return;
		}
		Log("banner requested " + adUnitId + " at " + position);
		After(1f, () => {
			Log("banner loaded and shown " + adUnitId);
			OnAdLoadedEvent?.Invoke(adUnitId, 50f);
		});
	}

	internal void ShowBanner(string adUnitId, bool shouldShow)
	{
		Log(banners.Contains(adUnitId) ? "banner " + (shouldShow ? "shown " : "hidden ") + adUnitId : "ShowBanner " + adUnitId + " ignored: no banner created");
	}

	// Loads an ad of the unit after seconds, then fires loadedEvent.
	void Request(Dictionary<string, AdUnit> units, string adUnitId, string kind, float seconds, Action<string> loadedEvent)
	{
		if (!Usable(units, adUnitId, "request of " + kind, out AdUnit ad))
			return;
		if (ad.loading)
		{
			Log(kind + " request " + adUnitId + " ignored: already loading");
			return;
		}
		ad.loading = true;
		Log(kind + " requested " + adUnitId);
		After(seconds, () => {
			ad.loading = false;
			ad.loaded = true;
			Log(kind + " loaded " + adUnitId);
			loadedEvent(adUnitId);
		});
	}

	internal void RequestInterstitialAd(string adUnitId)
	{
		Request(interstitials, adUnitId, "interstitial", 1.5f, id => OnInterstitialLoadedEvent?.Invoke(id));
	}

	internal void RequestRewardedVideo(string adUnitId)
	{
		Request(rewardedVideos, adUnitId, "rewarded video", 2f, id => OnRewardedVideoLoadedEvent?.Invoke(id));
	}

	internal void ShowInterstitialAd(string adUnitId)
	{
		if (!Usable(interstitials, adUnitId, "ShowInterstitialAd", out AdUnit ad))
			return;
		if (!ad.loaded)
		{
			Log("ShowInterstitialAd " + adUnitId + " ignored: no interstitial loaded");
			return;
		}
		ad.loaded = false;
		After(0f, () => {
			Log("interstitial shown " + adUnitId);
			OnInterstitialShownEvent?.Invoke(adUnitId);
			After(2f, () => {
				Log("interstitial dismissed " + adUnitId);
				OnInterstitialDismissedEvent?.Invoke(adUnitId);
			});
		});
	}

	internal bool HasRewardedVideo(string adUnitId)
	{
		return initialized && rewardedVideos.TryGetValue(adUnitId, out AdUnit ad) && ad.loaded;
	}

	internal void ShowRewardedVideo(string adUnitId)
	{
		if (!Usable(rewardedVideos, adUnitId, "ShowRewardedVideo", out AdUnit ad))
			return;
		if (!ad.loaded)
		{
			After(0f, () => {
				Log("rewarded video failed to play " + adUnitId + ": no video loaded");
				OnRewardedVideoFailedToPlayEvent?.Invoke(adUnitId, "No video loaded for ad unit.");
			});
			return;
		}
		ad.loaded = false;
		After(0f, () => {
			Log("rewarded video shown " + adUnitId);
			OnRewardedVideoShownEvent?.Invoke(adUnitId);
			After(3f, () => {
				Log("rewarded video reward " + adUnitId + " " + RewardLabel + " " + RewardAmount);
				OnRewardedVideoReceivedRewardEvent?.Invoke(adUnitId, RewardLabel, RewardAmount);
				After(0.5f, () => {
					Log("rewarded video closed " + adUnitId);
					OnRewardedVideoClosedEvent?.Invoke(adUnitId);
				});
			});
		});
	}
}
