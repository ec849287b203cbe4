// Stand-in for MoPub Unity SDK's MoPubManager (the SDK's scene object that relays its callbacks as static events) and for the ad network behind it.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The SDK object. One is made on first use (a "MoPubManager" object) unless the scene has one.
/// Its Update advances the SDK by Time.unscaledDeltaTime (ads play while the game is paused) and
/// fires the static events in this order:
/// InitializeSdk: OnSdkInitalizedEvent after SdkInitSeconds.
/// RequestInterstitialAd: OnInterstitialLoadedEvent after InterstitialLoadSeconds.
/// ShowInterstitialAd (loaded ad): OnInterstitialShownEvent on the next frame, OnInterstitialDismissedEvent InterstitialShowSeconds later.
/// RequestRewardedVideo: OnRewardedVideoLoadedEvent after RewardedVideoLoadSeconds.
/// ShowRewardedVideo (loaded video): OnRewardedVideoShownEvent on the next frame, OnRewardedVideoReceivedRewardEvent(unit, RewardLabel, RewardAmount)
/// RewardedVideoWatchSeconds later, then OnRewardedVideoClosedEvent RewardedVideoCloseSeconds after that.
/// ShowRewardedVideo without a loaded video: OnRewardedVideoFailedToPlayEvent on the next frame.
/// CreateBanner: OnAdLoadedEvent(unit, BannerHeight) after BannerLoadSeconds.
/// State lives on this object: when the scene is cleared (EngineHost.Reset) the next call starts a fresh SDK.
/// </summary>
public partial class MoPubManager : MonoBehaviour
{
	public const float SdkInitSeconds = 1f;
	public const float InterstitialLoadSeconds = 1.5f;
	public const float InterstitialShowSeconds = 2f;
	public const float RewardedVideoLoadSeconds = 2f;
	public const float RewardedVideoWatchSeconds = 3f;
	public const float RewardedVideoCloseSeconds = 0.5f;
	public const float BannerLoadSeconds = 1f;
	public const float BannerHeight = 50f;
	/// <summary>The reward configured for the rewarded ad unit (MoPub sends the unit's currency name and amount).</summary>
	public const string RewardLabel = "Reward";
	public const float RewardAmount = 1f;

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
		public bool loading;
		public bool loaded;
		public bool showing;
	}

	sealed class Pending
	{
		public float due;
		public long order;
		public Action action;
	}

	static MoPubManager instance;

	internal bool initialized;
	bool initializing;
	internal readonly Dictionary<string, AdUnit> interstitials = new Dictionary<string, AdUnit>();
	internal readonly Dictionary<string, AdUnit> rewardedVideos = new Dictionary<string, AdUnit>();
	readonly Dictionary<string, AdUnit> banners = new Dictionary<string, AdUnit>();
	readonly List<Pending> pending = new List<Pending>();
	float clock;
	long nextOrder;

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
			if (instance == null)
			{
				var go = new GameObject("MoPubManager");
				go.hideFlags = HideFlags.HideAndDontSave;
				DontDestroyOnLoad(go);
				instance = go.AddComponent<MoPubManager>();
			}
			return instance;
		}
	}

	void Awake()
	{
		if (instance == null)
			instance = this;
	}

	void Update()
	{
		clock += Time.unscaledDeltaTime;
		// Actions due now run in the order they were scheduled; those they schedule wait for a later frame.
		List<Pending> due = pending.FindAll(p => p.due <= clock);
		if (due.Count == 0)
			return;
		pending.RemoveAll(p => p.due <= clock);
		due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.order.CompareTo(b.order));
		foreach (Pending p in due)
			p.action();
	}

	/// <summary>Runs action after seconds of real time (0 = on the next frame).</summary>
	void After(float seconds, Action action)
	{
		pending.Add(new Pending { due = clock + seconds, order = nextOrder++, action = action });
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
		After(SdkInitSeconds, () => {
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
		if (!initialized)
		{
			Log(call + " " + adUnitId + " ignored: SDK not initialized");
			return false;
		}
		if (!units.TryGetValue(adUnitId, out unit))
		{
			Log(call + " " + adUnitId + " ignored: ad unit not found, no plugin was loaded for it");
			return false;
		}
		return true;
	}

	internal void CreateBanner(string adUnitId, MoPubBase.AdPosition position)
	{
		if (!initialized)
		{
			Log("CreateBanner " + adUnitId + " ignored: SDK not initialized");
			return;
		}
		if (banners.ContainsKey(adUnitId))
		{
			Log("CreateBanner " + adUnitId + " ignored: banner already created");
			return;
		}
		var banner = new AdUnit { loading = true };
		banners[adUnitId] = banner;
		Log("banner requested " + adUnitId + " at " + position);
		After(BannerLoadSeconds, () => {
			banner.loading = false;
			banner.loaded = true;
			banner.showing = true;
			Log("banner loaded and shown " + adUnitId);
			OnAdLoadedEvent?.Invoke(adUnitId, BannerHeight);
		});
	}

	internal void ShowBanner(string adUnitId, bool shouldShow)
	{
		if (!banners.TryGetValue(adUnitId, out AdUnit banner))
		{
			Log("ShowBanner " + adUnitId + " ignored: no banner created");
			return;
		}
		banner.showing = shouldShow;
		Log("banner " + (shouldShow ? "shown " : "hidden ") + adUnitId);
	}

	internal void RequestInterstitialAd(string adUnitId)
	{
		if (!Usable(interstitials, adUnitId, "RequestInterstitialAd", out AdUnit ad))
			return;
		if (ad.loading)
		{
			Log("interstitial request " + adUnitId + " ignored: already loading");
			return;
		}
		ad.loading = true;
		Log("interstitial requested " + adUnitId);
		After(InterstitialLoadSeconds, () => {
			ad.loading = false;
			ad.loaded = true;
			Log("interstitial loaded " + adUnitId);
			OnInterstitialLoadedEvent?.Invoke(adUnitId);
		});
	}

	internal void ShowInterstitialAd(string adUnitId)
	{
		if (!Usable(interstitials, adUnitId, "ShowInterstitialAd", out AdUnit ad))
			return;
		if (!ad.loaded || ad.showing)
		{
			Log("ShowInterstitialAd " + adUnitId + " ignored: no interstitial loaded");
			return;
		}
		ad.loaded = false;
		ad.showing = true;
		After(0f, () => {
			Log("interstitial shown " + adUnitId);
			OnInterstitialShownEvent?.Invoke(adUnitId);
			After(InterstitialShowSeconds, () => {
				ad.showing = false;
				Log("interstitial dismissed " + adUnitId);
				OnInterstitialDismissedEvent?.Invoke(adUnitId);
			});
		});
	}

	internal void RequestRewardedVideo(string adUnitId)
	{
		if (!Usable(rewardedVideos, adUnitId, "RequestRewardedVideo", out AdUnit ad))
			return;
		if (ad.loading)
		{
			Log("rewarded video request " + adUnitId + " ignored: already loading");
			return;
		}
		ad.loading = true;
		Log("rewarded video requested " + adUnitId);
		After(RewardedVideoLoadSeconds, () => {
			ad.loading = false;
			ad.loaded = true;
			Log("rewarded video loaded " + adUnitId);
			OnRewardedVideoLoadedEvent?.Invoke(adUnitId);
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
		ad.showing = true;
		After(0f, () => {
			Log("rewarded video shown " + adUnitId);
			OnRewardedVideoShownEvent?.Invoke(adUnitId);
			After(RewardedVideoWatchSeconds, () => {
				Log("rewarded video reward " + adUnitId + " " + RewardLabel + " " + RewardAmount);
				OnRewardedVideoReceivedRewardEvent?.Invoke(adUnitId, RewardLabel, RewardAmount);
				After(RewardedVideoCloseSeconds, () => {
					ad.showing = false;
					Log("rewarded video closed " + adUnitId);
					OnRewardedVideoClosedEvent?.Invoke(adUnitId);
				});
			});
		});
	}
}
