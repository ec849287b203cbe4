// Stand-in for MoPub Unity SDK's MoPubAndroid (the Android ads API; the SDK and its ad network cannot run here).

/// <summary>Static calls as the game makes them; the SDK object (MoPubManager) does the work.</summary>
public partial class MoPubAndroid : MoPubBase
{
	public static bool IsSdkInitialized
	{
		get { return MoPubManager.Sdk.initialized; }
	}

	public static void InitializeSdk(string anyAdUnitId)
	{
		MoPubManager.Sdk.InitializeSdk(anyAdUnitId);
	}

	public static void LoadInterstitialPluginsForAdUnits(string[] adUnitIds)
	{
		MoPubManager.Sdk.LoadPlugins(MoPubManager.Sdk.interstitials, adUnitIds, "interstitial");
	}

	public static void LoadRewardedVideoPluginsForAdUnits(string[] adUnitIds)
	{
		MoPubManager.Sdk.LoadPlugins(MoPubManager.Sdk.rewardedVideos, adUnitIds, "rewarded video");
	}

	public static void CreateBanner(string adUnitId, AdPosition position)
	{
		MoPubManager.Sdk.CreateBanner(adUnitId, position);
	}

	public static void ShowBanner(string adUnitId, bool shouldShow)
	{
		MoPubManager.Sdk.ShowBanner(adUnitId, shouldShow);
	}

	public static void RequestInterstitialAd(string adUnitId)
	{
		MoPubManager.Sdk.RequestInterstitialAd(adUnitId);
	}

	public static void ShowInterstitialAd(string adUnitId)
	{
		MoPubManager.Sdk.ShowInterstitialAd(adUnitId);
	}

	public static void RequestRewardedVideo(string adUnitId)
	{
		MoPubManager.Sdk.RequestRewardedVideo(adUnitId);
	}

	/// <summary>True only for a loaded video that has not been shown yet.</summary>
	public static bool HasRewardedVideo(string adUnitId)
	{
		return MoPubManager.Current != null && MoPubManager.Current.HasRewardedVideo(adUnitId);
	}

	public static void ShowRewardedVideo(string adUnitId)
	{
		MoPubManager.Sdk.ShowRewardedVideo(adUnitId);
	}
}
