/*
 * Drives Android ads through the MoPubAndroid plugin. Awake sets the scene singleton and starts
 * SDK initialisation. InitAds waits for that through a retrying coroutine, then preloads one
 * interstitial and one rewarded video. Callers query CanShowInterstitialAd, IsRewardVideoLoaded,
 * IsGetReward and Is_InterstitialAd_End and call the show methods. The MoPubManager event
 * handlers, hooked in OnEnable and unhooked in OnDisable, update the load and reward flags and
 * request the next ad after closes and failures. Most loads, shows and callbacks are also reported
 * to StatServer or as AppsFlyer events, and requests and shows use index 0 of each ad unit array.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdsManager : MonoBehaviour {

    /// <summary>
    /// Whichever instance last ran Awake is stored here. CanShowInterstitialAd itself goes through
    /// it rather than this.
    /// </summary>
    public static AdsManager _inst;

    //Mopub appid
    private readonly string[] _bannerAdUnits = { "YOUR_BANNER_AD_UNIT_ID" };
    /// <summary>
    /// Index 0 of this array is also the id passed to InitializeSdk, both in Awake and in the retry
    /// path of WaitForInitAds.
    /// </summary>
    private readonly string[] _interstitialAdUnits = { "YOUR_INTERSTITIAL_AD_UNIT_ID" };
    private readonly string[] _rewardedVideoAdUnits = { "YOUR_REWARDED_VIDEO_AD_UNIT_ID" };
    private readonly string[] _rewardedRichMediaAdUnits = { "YOUR_REWARDED_RICH_MEDIA_AD_UNIT_ID" };

    /// <summary>
    /// Set when an interstitial request goes out and cleared by the loaded and shown callbacks.
    /// While it is true, only a forced LoadInterstitialAd sends another request.
    /// </summary>
    private bool interstitialIsLoading;
    /// <summary>
    /// Written only through SetInterstitialIsLoaded. It turns true on the loaded callback, and
    /// false when a request starts, when a load fails or when the ad is shown.
    /// </summary>
    private bool interstitialIsLoaded;
    /// <summary>
    /// Cleared when a rewarded video finishes loading and set by the reward callback. The close
    /// handler requests the next video, and that video's loaded callback clears the flag again.
    /// Callers should therefore read IsGetReward after the video closes and before the next preload
    /// completes.
    /// </summary>
    private bool isGetReward;

    /// <summary>
    /// False from the moment ShowInterstitialAd shows an ad until the dismiss callback sets it
    /// true, so callers can poll it to resume after the ad.
    /// </summary>
    private bool is_InterstitialAd_End;

    //统计次数
    int failedNumber;

    //激励视频来源
    int rewardVideoFrom;

    private void Awake() {

        _inst = this;

        // Initialisation only starts here and finishes asynchronously. InitAds therefore checks
        // IsSdkInitialized instead of assuming the SDK is ready.
        var id = _interstitialAdUnits[0];
        MoPubAndroid.InitializeSdk(id);
    }
    /// <summary>
    /// Logs the old value, the caller tag and the new value, then stores it. The from tag is used
    /// only in these logs.
    /// </summary>
    public void SetInterstitialIsLoaded(string from,bool value) {
        Debug.Log("Basic:" + interstitialIsLoaded);
        Debug.Log("from:" + from + " v:" + value);
        interstitialIsLoaded = value;
    }
    public bool GetInterstitialIsLoaded() {
        return interstitialIsLoaded;
    }
    


    /// <summary>
    /// Hooks each handler to a static MoPubManager event, and OnDisable removes the same set. A
    /// handler left on a static event keeps this component referenced, so both lists must be
    /// changed together.
    /// </summary>
    void OnEnable() {
        // Ensure that these events get hooked up so we can see our Ads working
        MoPubManager.OnSdkInitalizedEvent += OnSdkInitializedEvent;

        MoPubManager.OnConsentStatusChangedEvent += OnConsentStatusChangedEvent;
        MoPubManager.OnConsentDialogLoadedEvent += OnConsentDialogLoadedEvent;
        MoPubManager.OnConsentDialogFailedEvent += OnConsentDialogFailedEvent;
        MoPubManager.OnConsentDialogShownEvent += OnConsentDialogShownEvent;

        MoPubManager.OnAdLoadedEvent += OnAdLoadedEvent;
        MoPubManager.OnAdFailedEvent += OnAdFailedEvent;
        MoPubManager.OnAdClickedEvent += OnAdClickedEvent;
        MoPubManager.OnAdExpandedEvent += OnAdExpandedEvent;
        MoPubManager.OnAdCollapsedEvent += OnAdCollapsedEvent;

        MoPubManager.OnInterstitialLoadedEvent += OnInterstitialLoadedEvent;
        MoPubManager.OnInterstitialFailedEvent += OnInterstitialFailedEvent;
        MoPubManager.OnInterstitialShownEvent += OnInterstitialShownEvent;
        MoPubManager.OnInterstitialClickedEvent += OnInterstitialClickedEvent;
        MoPubManager.OnInterstitialDismissedEvent += OnInterstitialDismissedEvent;
        MoPubManager.OnInterstitialExpiredEvent += OnInterstitialExpiredEvent;

        MoPubManager.OnRewardedVideoLoadedEvent += OnRewardedVideoLoadedEvent;
        MoPubManager.OnRewardedVideoFailedEvent += OnRewardedVideoFailedEvent;
        MoPubManager.OnRewardedVideoExpiredEvent += OnRewardedVideoExpiredEvent;
        MoPubManager.OnRewardedVideoShownEvent += OnRewardedVideoShownEvent;
        MoPubManager.OnRewardedVideoClickedEvent += OnRewardedVideoClickedEvent;
        MoPubManager.OnRewardedVideoFailedToPlayEvent += OnRewardedVideoFailedToPlayEvent;
        MoPubManager.OnRewardedVideoReceivedRewardEvent += OnRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoClosedEvent += OnRewardedVideoClosedEvent;
        MoPubManager.OnRewardedVideoLeavingApplicationEvent += OnRewardedVideoLeavingApplicationEvent;
    }

    void OnDisable() {
        // Remove all event handlers
        MoPubManager.OnSdkInitalizedEvent -= OnSdkInitializedEvent;

        MoPubManager.OnConsentStatusChangedEvent -= OnConsentStatusChangedEvent;
        MoPubManager.OnConsentDialogLoadedEvent -= OnConsentDialogLoadedEvent;
        MoPubManager.OnConsentDialogFailedEvent -= OnConsentDialogFailedEvent;
        MoPubManager.OnConsentDialogShownEvent -= OnConsentDialogShownEvent;

        MoPubManager.OnAdLoadedEvent -= OnAdLoadedEvent;
        MoPubManager.OnAdFailedEvent -= OnAdFailedEvent;
        MoPubManager.OnAdClickedEvent -= OnAdClickedEvent;
        MoPubManager.OnAdExpandedEvent -= OnAdExpandedEvent;
        MoPubManager.OnAdCollapsedEvent -= OnAdCollapsedEvent;

        MoPubManager.OnInterstitialLoadedEvent -= OnInterstitialLoadedEvent;
        MoPubManager.OnInterstitialFailedEvent -= OnInterstitialFailedEvent;
        MoPubManager.OnInterstitialShownEvent -= OnInterstitialShownEvent;
        MoPubManager.OnInterstitialClickedEvent -= OnInterstitialClickedEvent;
        MoPubManager.OnInterstitialDismissedEvent -= OnInterstitialDismissedEvent;
        MoPubManager.OnInterstitialExpiredEvent -= OnInterstitialExpiredEvent;

        MoPubManager.OnRewardedVideoLoadedEvent -= OnRewardedVideoLoadedEvent;
        MoPubManager.OnRewardedVideoFailedEvent -= OnRewardedVideoFailedEvent;
        MoPubManager.OnRewardedVideoExpiredEvent -= OnRewardedVideoExpiredEvent;
        MoPubManager.OnRewardedVideoShownEvent -= OnRewardedVideoShownEvent;
        MoPubManager.OnRewardedVideoClickedEvent -= OnRewardedVideoClickedEvent;
        MoPubManager.OnRewardedVideoFailedToPlayEvent -= OnRewardedVideoFailedToPlayEvent;
        MoPubManager.OnRewardedVideoReceivedRewardEvent -= OnRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoClosedEvent -= OnRewardedVideoClosedEvent;
        MoPubManager.OnRewardedVideoLeavingApplicationEvent -= OnRewardedVideoLeavingApplicationEvent;
    }

    // Start is called before the first frame update
    void Start() {
        Debug.LogError("Ads_Start");

        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("YOUR_APP_ID");
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");
    }

    //初始化广告请求
    public void InitAds() {

        Debug.Log("Mopub初始化：" + MoPubAndroid.IsSdkInitialized);
        // When the SDK is not ready, nothing is preloaded. The miss is reported and WaitForInitAds
        // takes over; it calls InitAds again after two seconds.
        if (MoPubAndroid.IsSdkInitialized == false) {
            Debug.Log("Mopub初始化未完成");
            AppsFlyer.trackRichEvent("MoPubSdkInitializedFailed", new Dictionary<string, string>());

            StartCoroutine(WaitForInitAds());
            return;
        }

        Debug.LogError("InitAds");

        // Plugins for every listed interstitial and rewarded unit are loaded before the first
        // requests. Each successful InitAds call repeats all of this. LoadInterstitialAd skips its
        // request while an ad is loading or loaded, but LoadRewardVideo always sends one.
        MoPubAndroid.LoadInterstitialPluginsForAdUnits(_interstitialAdUnits);
        MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(_rewardedVideoAdUnits);

        //预加载插屏视频
        LoadInterstitialAd(false);
        //预加载激励视频
        LoadRewardVideo();
    }
    //耐心等待初始化
    IEnumerator WaitForInitAds() {
        // WaitForSecondsRealtime keeps counting while Time.timeScale is 0, so the retry still
        // happens in a paused game.
        yield return new WaitForSecondsRealtime(2);
        
        // InitAds runs before the counter changes and may itself start the next retry. Once the
        // SDK is initialised the count starts again and no re-initialisation follows.
        InitAds();
        if (MoPubAndroid.IsSdkInitialized) {
            failedNumber = 0;
            yield break;
        }
        // Worked example: with failedNumber at 0, five waits in a row that each end with the SDK
        // still not ready bring it to 5. InitializeSdk is then called again and the count
        // restarts. The InitAds call above has already scheduled the next wait in either case.
        failedNumber++;
        if (failedNumber >= 5) {
            Debug.Log("Mopub初始化未完成累计5次，重新初始化Mopub");
            failedNumber = 0;
            var id = _interstitialAdUnits[0];
            MoPubAndroid.InitializeSdk(id);
            AppsFlyer.trackRichEvent("MoPubSdkInitializedAgain", new Dictionary<string, string>());
        }
        
    }

    // Update is called once per frame
    void Update() {

    }

    //请求显示Banner广告
    public void RequestBanner() {
        // Creates the banner at bottom centre for unit 0. SwitchBanner only toggles visibility of
        // that same unit and creates nothing.
        Debug.Log("requesting banner with AdUnit: " + _bannerAdUnits[0]);
        AppsFlyer.trackRichEvent("RequestBanner", new Dictionary<string, string>());
        MoPubAndroid.CreateBanner(_bannerAdUnits[0], MoPubBase.AdPosition.BottomCenter);
    }
    public void SwitchBanner(bool on) {
        MoPubAndroid.ShowBanner(_bannerAdUnits[0], on);
    }
    //加载插页广告
    public void LoadInterstitialAd(bool force = false) {

        Debug.Log("GetInterstitialIsLoaded():" + GetInterstitialIsLoaded());

        // A forced call ignores a request already in flight, but no call, forced or not, passes
        // once an ad is loaded. Example: loading true, force true, loaded false sends a second
        // request. Loaded true returns at once whatever force is.
        if (interstitialIsLoading && force == false) {
            Debug.Log("interstitialIsLoading return");
            return;
        }
        else if (GetInterstitialIsLoaded()) {
            Debug.Log("interstitialIsLoaded return");
            return;
        }
        Debug.Log ("requesting interstitial with AdUnit: " + _interstitialAdUnits [0]);
        // Both flags change before the request is sent, so any call made before a callback arrives
        // is treated as loading.
        interstitialIsLoading = true;
        SetInterstitialIsLoaded("加载插屏：",false);
        StatServer.Instance.AdInsertLoad();
        AppsFlyer.trackRichEvent("LoadInterstitialAd", new Dictionary<string, string>());
        MoPubAndroid.RequestInterstitialAd (_interstitialAdUnits [0]);
    }

    /// <summary>
    /// Returns false for players with the no-ads purchase and true when an interstitial is loaded.
    /// Otherwise it forces a new request as a side effect, so merely asking keeps a load going.
    /// </summary>
    public bool CanShowInterstitialAd() {
        if (PurchaseManager._inst.isNoAds) {
            Debug.Log("是否可显示插屏:去广告:"+false);
            return false;
        }
        else if (GetInterstitialIsLoaded() == true) {
            Debug.Log("是否可显示插屏:加载成功:" + true);
            return true;
        }
        else {
            Debug.Log("是否可显示插屏:加载失败:" + false);
            _inst.LoadInterstitialAd(true);
            return false;
        }
    }

    //显示插屏
    public void ShowInterstitialAd(int from =0) {
        Debug.Log("显示插屏：" + GetInterstitialIsLoaded());
        
        if (PurchaseManager._inst.isNoAds) {
            AppsFlyer.trackRichEvent("ShowInterstitial_But_BuyNoAds", new Dictionary<string, string>());
            Debug.Log("去广告");
            return;
        }
        Debug.Log("显示插屏：非去广告");
        // The end flag is cleared before showing, and the loaded flag is dropped right after. This
        // stops the same ad being shown twice and lets the next request pass. The dismiss callback
        // later sets the end flag and preloads again.
        if (GetInterstitialIsLoaded()){
            Debug.Log("显示插屏：加载成功");
            is_InterstitialAd_End = false;
            MoPubAndroid.ShowInterstitialAd(_interstitialAdUnits[0]);
            StatServer.Instance.AdInsertShow();
            AppsFlyer.trackRichEvent("ShowInterstitial", new Dictionary<string, string>());
            SetInterstitialIsLoaded("显示插屏：", false);

        }else{
            // With nothing loaded, nothing is shown and a reload is forced. is_InterstitialAd_End
            // keeps its previous value, so a caller waiting for it should not rely on it changing.
            Debug.Log("显示插屏：加载失败");
            AppsFlyer.trackRichEvent("ShowInterstitialButNone", new Dictionary<string, string>());
            LoadInterstitialAd(true);
        }
        
    }

    //加载激励视频广告
    public void LoadRewardVideo() {

        // There is no loading guard, so every call sends a request. It is called from InitAds and
        // again after a load failure, a failure to play and each close.
        Debug.Log("requesting rewarded video with AdUnit: " + _rewardedVideoAdUnits[0]);
        StatServer.Instance.AdVideoLoad();
        AppsFlyer.trackRichEvent("LoadRewardVideo", new Dictionary<string, string>());
        MoPubAndroid.RequestRewardedVideo(_rewardedVideoAdUnits[0]);
    }

    //显示激励视频广告
    public void ShowRewardVideo(int from =0) {
        // from is stored before the availability check, so it is overwritten even when no video is
        // ready. OnRewardedVideoShownEvent later passes this value to StatServer. When nothing is
        // loaded, the call neither shows nor requests a video.
        rewardVideoFrom = from;

        Debug.Log("观看视频:" + from);

        Debug.Log("显示激励视频：" + MoPubAndroid.HasRewardedVideo(_rewardedVideoAdUnits[0]));
        if (MoPubAndroid.HasRewardedVideo(_rewardedVideoAdUnits[0])) {
            StatServer.Instance.AdVideo();
            AppsFlyer.trackRichEvent("ShowRewardVideo", new Dictionary<string, string>());
            MoPubAndroid.ShowRewardedVideo(_rewardedVideoAdUnits[0]);
        }
    }

    public bool IsRewardVideoLoaded(){
        return MoPubAndroid.HasRewardedVideo(_rewardedVideoAdUnits[0]);
    }

    public bool IsGetReward() {
        return isGetReward;
    }

    public bool Is_InterstitialAd_End() {
        return is_InterstitialAd_End;
    }

    #region SDK Events
    /// <summary>
    /// Only reports success. Preloading waits for InitAds, which checks IsSdkInitialized itself.
    /// </summary>
    private void OnSdkInitializedEvent(string adUnitId) {
        AppsFlyer.trackRichEvent("MoPubSdkInitializedSuccess", new Dictionary<string, string>());
        Debug.Log("OnSdkInitializedEvent: " + adUnitId);
    }

    private void OnConsentStatusChangedEvent(MoPubBase.Consent.Status oldStatus, MoPubBase.Consent.Status newStatus,
                                             bool canCollectPersonalInfo){
        Debug.Log("OnConsetStatusChangedEvent: old=" + oldStatus + " new=" + newStatus + " personalInfoOk=" +
                  canCollectPersonalInfo);
    }

    private void OnConsentDialogLoadedEvent(){
        Debug.Log("OnConsentDialogLoadedEvent: dialog loaded");
    }

    private void OnConsentDialogFailedEvent(string err){
        Debug.Log("OnConsentDialogFailedEvent: " + err);
    }

    private void OnConsentDialogShownEvent(){
        Debug.Log("OnConsentDialogShownEvent: dialog shown");
    }
    #endregion

    #region Ad Events
    /// <summary>
    /// Banner callbacks only report to analytics and the log. The expand callback is the one
    /// reported as a banner impression.
    /// </summary>
    private void OnAdLoadedEvent(string adUnitId, float height){
        AppsFlyer.trackRichEvent("BannerLoaded", new Dictionary<string, string>());
        Debug.Log("OnAdLoadedEvent: " + adUnitId + " height: " + height);
    }

    private void OnAdFailedEvent(string adUnitId, string error){
        Debug.Log("OnAdFailedEvent: " + adUnitId + " error: " + error);
    }

    private void OnAdClickedEvent(string adUnitId){
        AppsFlyer.trackRichEvent("Bannerclick", new Dictionary<string, string>());
        Debug.Log("OnAdClickedEvent: " + adUnitId);
    }

    private void OnAdExpandedEvent(string adUnitId){
        AppsFlyer.trackRichEvent("BannerImpression", new Dictionary<string, string>());
        Debug.Log("OnAdExpandedEvent: " + adUnitId);
    }

    private void OnAdCollapsedEvent(string adUnitId){
        Debug.Log("OnAdCollapsedEvent: " + adUnitId);
    }
    #endregion

    #region Interstitial Events
    /// <summary>
    /// Clears the loading guard and marks the ad ready. This is the only path that lets
    /// CanShowInterstitialAd and ShowInterstitialAd succeed.
    /// </summary>
    private void OnInterstitialLoadedEvent(string adUnitId){
        Debug.Log("OnInterstitialLoadedEvent: " + adUnitId);
        AppsFlyer.trackRichEvent("InterstitialLoaded", new Dictionary<string, string>());
        interstitialIsLoading = false;
        SetInterstitialIsLoaded("插屏加载成功：", true);
        StatServer.Instance.AdInsertLoadSucc();
    }

    /// <summary>
    /// Marks the ad not loaded but leaves interstitialIsLoading unchanged. A non-forced
    /// LoadInterstitialAd still returns early afterwards. The forced calls in CanShowInterstitialAd
    /// and ShowInterstitialAd do send a new request.
    /// </summary>
    private void OnInterstitialFailedEvent(string adUnitId, string error){
        Debug.Log("OnInterstitialFailedEvent: " + adUnitId + " error: " + error);
        SetInterstitialIsLoaded("插屏加载失败：",false);
        StatServer.Instance.AdInsertLoadFailed();
        AppsFlyer.trackRichEvent("InterstitialLoadFailed", new Dictionary<string, string>());
    }

    /// <summary>
    /// Clearing the loading guard here lets the non-forced reload in the dismiss handler go
    /// through.
    /// </summary>
    private void OnInterstitialShownEvent(string adUnitId){
        interstitialIsLoading = false;
        StatServer.Instance.AdInsertShowSucc(1);
        AppsFlyer.trackRichEvent("InterstitialImpression", new Dictionary<string, string>());
        Debug.Log("OnInterstitialShownEvent: " + adUnitId);
    }

    private void OnInterstitialClickedEvent(string adUnitId){
        AppsFlyer.trackRichEvent("InterstitialClicked", new Dictionary<string, string>());
        Debug.Log("OnInterstitialClickedEvent: " + adUnitId);
    }

    /// <summary>
    /// A non-forced reload is enough here: the loaded flag was dropped at show time and the loading
    /// guard was cleared by the shown callback.
    /// </summary>
    private void OnInterstitialDismissedEvent(string adUnitId){

        is_InterstitialAd_End = true;

        Debug.Log("OnInterstitialDismissedEvent: " + adUnitId);

        LoadInterstitialAd();
    }

    /// <summary>
    /// Only logged; interstitialIsLoaded keeps its current value.
    /// </summary>
    private void OnInterstitialExpiredEvent(string adUnitId){
        Debug.Log("OnInterstitialExpiredEvent: " + adUnitId);
    }
    #endregion

    #region Rewarded Video Events
    private void OnRewardedVideoLoadedEvent(string adUnitId){
        isGetReward = false;
        AppsFlyer.trackRichEvent("RewardVideoLoaded", new Dictionary<string, string>());
        StatServer.Instance.AdVideoLoadSucc();
        Debug.Log("OnRewardedVideoLoadedEvent: " + adUnitId);
    }

    /// <summary>
    /// Requests a replacement at once, with no delay and no retry limit.
    /// </summary>
    private void OnRewardedVideoFailedEvent(string adUnitId, string error){
        Debug.Log("OnRewardedVideoFailedEvent: " + adUnitId + " error: " + error);
        StatServer.Instance.AdVideoLoadFailed();
        AppsFlyer.trackRichEvent("LoadRewardVideoFailed", new Dictionary<string, string>());
        LoadRewardVideo();
    }

    private void OnRewardedVideoExpiredEvent(string adUnitId){
        Debug.Log("OnRewardedVideoExpiredEvent: " + adUnitId);
    }

    private void OnRewardedVideoShownEvent(string adUnitId){
        // rewardVideoFrom holds the from value of the latest ShowRewardVideo call.
        StatServer.Instance.AdVideoSucc(rewardVideoFrom);
        AppsFlyer.trackRichEvent("RewardVideoImpression", new Dictionary<string, string>());
        Debug.Log("OnRewardedVideoShownEvent: " + adUnitId);
    }

    private void OnRewardedVideoClickedEvent(string adUnitId){
        AppsFlyer.trackRichEvent("RewardVideoClicked", new Dictionary<string, string>());
        Debug.Log("OnRewardedVideoClickedEvent: " + adUnitId);
    }

    /// <summary>
    /// The failed video is replaced by a new request. isGetReward stays as it was until that video
    /// loads.
    /// </summary>
    private void OnRewardedVideoFailedToPlayEvent(string adUnitId, string error){
        Debug.Log("OnRewardedVideoFailedToPlayEvent: " + adUnitId + " error: " + error);
        LoadRewardVideo();
    }

    /// <summary>
    /// label and amount are only logged. Callers see nothing but the true flag through IsGetReward.
    /// </summary>
    private void OnRewardedVideoReceivedRewardEvent(string adUnitId, string label, float amount){
        isGetReward = true;
        AppsFlyer.trackRichEvent("RewardVideoWatchFinish", new Dictionary<string, string>());
        Debug.Log("OnRewardedVideoReceivedRewardEvent for ad unit id " + adUnitId + " currency:" + label + " amount:" +
                  amount);
    }

    /// <summary>
    /// Requests the next video on close. Its loaded callback will reset isGetReward.
    /// </summary>
    private void OnRewardedVideoClosedEvent(string adUnitId){
        LoadRewardVideo();
        Debug.Log("OnRewardedVideoClosedEvent: " + adUnitId);
    }

    private void OnRewardedVideoLeavingApplicationEvent(string adUnitId){
        Debug.Log("OnRewardedVideoLeavingApplicationEvent: " + adUnitId);
    }
    #endregion
}
