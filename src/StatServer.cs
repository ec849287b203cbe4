/*
 * Sends gameplay and ad events to a fixed HTTPS endpoint, one comma-separated record per event.
 * Most public event methods first check for a saved uid. Without one they ask GameServer to
 * register and drop the event. With one they build a record through GetCommonLog and
 * GetCommonColumn and pass it to StatHttpPost, which wraps it as JSON and posts it on a background
 * task. Start sends the start record once, and Update drives a periodic heartbeat through
 * GameSync. OnFinishAdConfigDownload handles each post's result on the Unity main thread and only
 * logs failure.
 */
using System;
using System.Net;
using System.Net.Security;
using System.IO;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using U3D.Threading.Tasks;
using LitJson;
using Mobile;
/// <summary>
/// Must sit on an active GameObject for Awake, Start and Update to run, and SaveManager._inst with
/// its playerData must already exist when Start builds the first record.
/// </summary>
public class StatServer : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so a StatServer that wakes later replaces the earlier one.
	/// </summary>
	public static StatServer Instance { get; private set; } 

    /// <summary>
    /// Always yields the same endpoint, and the empty setter discards any assignment, so every
    /// record goes to this address.
    /// </summary>
    public static string url{
        get
        {
            return "https://stats.example/archery/android/log";
        }
        set { }
    }

    /// <summary>
    /// Seconds left before heartbeats begin; Update counts it down every frame and keeps counting
    /// below zero after it passes.
    /// </summary>
    private float heartBeatStartTime = 2.0f;    // wait 
    /// <summary>
    /// Seconds between heartbeats once they have begun.
    /// </summary>
    private float heartBeatRateTime = 10.0f;
    /// <summary>
    /// Starts at 0, so the first heartbeat goes out on the first frame after the start delay ends.
    /// </summary>
    private float heartBeatTimer;
    #region SET PROXY 添加代理相关

    /// <summary>
    /// Awake runs before Start, so Instance is already set when GameStart posts.
    /// </summary>
    void Awake() {
        Instance = this;
	}
	// Use this for initialization
	void Start () {
        GameStart();
	}
	
	// Update is called once per frame
	void Update () {
        // With the defaults, the first GameSync fires about 2 s after the first frame and then
        // about every 10 s. The timer resets to the full rate and drops any overshoot, so each
        // period runs a frame or so longer than 10 s.
        heartBeatStartTime -= Time.deltaTime;
        if (heartBeatStartTime<=0) {

            heartBeatTimer -= Time.deltaTime;
            if(heartBeatTimer<=0) {
                heartBeatTimer = heartBeatRateTime;
                GameSync();
            }
        }
	}

    /// <summary>
    /// 游戏开始
    /// </summary>
    public void GameStart() {
        // Has no uid check, unlike most events, so an empty uid is sent as an empty field.
        string action = GetCommonLog("Start", SaveManager._inst.uid, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        StatHttpPost(url, action);
    }

    /// <summary>
    /// 注册
    /// </summary>
    public void GameReg() {
        // Without a uid, registration is requested and this record is not sent; the event methods
        // below use the same guard.
        if (string.IsNullOrEmpty(SaveManager._inst.uid)) {
            GameServer.Instance.Reg();
            return;
        }

        string action = GetCommonLog("Reg", SaveManager._inst.uid, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        StatHttpPost(url, action);
    }

    /// <summary>
    /// 登录
    /// </summary>
    public void GameLogin() {
        if (string.IsNullOrEmpty(SaveManager._inst.uid)) {
            GameServer.Instance.Reg();
            return;
        }

        string action = GetCommonLog("Login", SaveManager._inst.uid, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        StatHttpPost(url, action);
    }

	/// <summary>
	/// 心跳
	/// </summary>
    public void GameSync() {
        // With no game model or an empty sync value, no heartbeat is sent, and unlike the other
        // guards this one never requests registration.
        if (GameServer.Instance.gameModel==null) {
            return;
        }

        if (string.IsNullOrEmpty(GameServer.Instance.gameModel.sync)) {
            return;
        }

        // Puts the sync value in the first extend field, leaving the other eight empty.
        string action = GetCommonLog("Sync", SaveManager._inst.uid, GameServer.Instance.gameModel.sync, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        StatHttpPost(url, action);
    }


    /// <summary>
    /// 开始游戏打点
    /// </summary>
    /// <param name="section"></param>
    public void BeginGame(int section) {
        if (string.IsNullOrEmpty(SaveManager._inst.uid)) {
            GameServer.Instance.Reg();
            return;
        }

        // Puts the section number in the first extend field.
        string action = GetCommonLog("BeginGame", SaveManager._inst.uid,section.ToString(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        StatHttpPost(url, action);
    }

    /// <summary>
    /// 结束游戏
    /// </summary>
    /// <param name="section"></param>
    public void EndGame(int section, int score, int costTime) {
        if (string.IsNullOrEmpty(SaveManager._inst.uid)) {
            GameServer.Instance.Reg();
            return;
        }

        // Fills the first three extend fields with section, score and costTime, in that order:
        // section 3, score 120 and costTime 45 end the record with ,3,120,45 and six empty fields.
        string action = GetCommonLog("EndGame", SaveManager._inst.uid, section.ToString(), score.ToString(), costTime.ToString(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        StatHttpPost(url, action);
    }


	/// <summary>
	/// 支付成功
	/// </summary>
	/// <param name="pay">Pay.</param>
	/// <param name="type">Type.</param>
	/// <param name="orderId">Order identifier.</param>
	public void PaySucc(int pay,string type, string orderId)
    {
        // Logs before the uid guard, so the amount appears even when the record is dropped.
        Debug.Log("PaySucc:" + pay);
        if (string.IsNullOrEmpty (SaveManager._inst.uid)) {
			GameServer.Instance.Reg ();
			return;
		}

		// Fills the extend fields with pay, type and orderId, in that order; a null type throws at
		// type.ToString() before anything is posted.
		string action = GetCommonLog ("PaySucc", SaveManager._inst.uid, pay.ToString (), type.ToString (), orderId, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
		StatHttpPost (url, action);
	}

    /// <summary>
    /// 购买时装
    /// </summary>
    public void BuyEquip(int equipId) {
        if (string.IsNullOrEmpty(SaveManager._inst.uid)) {
            GameServer.Instance.Reg();
            return;
        }

        string action = GetCommonLog("BuyEquip", SaveManager._inst.uid,equipId.ToString(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        StatHttpPost(url, action);
    }

    public void ShopButton(string type)
    {
        if (string.IsNullOrEmpty(SaveManager._inst.uid))
        {
            GameServer.Instance.Reg();
            return;
        }

        // The caller's type string is sent as given in the first extend field; a null type throws
        // here.
        string action = GetCommonLog("ShopButton", SaveManager._inst.uid, type.ToString(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        StatHttpPost(url, action);
    }

    public void AdButton(string type)
    {
        if (string.IsNullOrEmpty(SaveManager._inst.uid))
        {
            GameServer.Instance.Reg();
            return;
        }

        string action = GetCommonLog("AdButton", SaveManager._inst.uid, type.ToString(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        StatHttpPost(url, action);
    }

    #region 广告业务相关埋点
    /// <summary>
    /// 点击看视频
    /// </summary>
    public void AdVideo()
    {
        if (string.IsNullOrEmpty(SaveManager._inst.uid))
        {
            GameServer.Instance.Reg();
            return;
        }

        string action = GetCommonLog("AdVideo", SaveManager._inst.uid, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        StatHttpPost(url, action);
    }
    /// <summary>
    /// 观看广告成功
    /// </summary>
    public void AdVideoSucc(int source)
    {
        if (string.IsNullOrEmpty(SaveManager._inst.uid))
        {
            GameServer.Instance.Reg();
            return;
        }

        // Puts the caller's source number in the first extend field.
        string action = GetCommonLog("AdVideoSucc", SaveManager._inst.uid, source.ToString(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        StatHttpPost(url, action);
    }
    /// <summary>
    /// 广告开始加载
    /// </summary>
    public void AdVideoLoad()
    {
        if (string.IsNullOrEmpty(SaveManager._inst.uid))
        {
            GameServer.Instance.Reg();
            return;
        }

        string action = GetCommonLog("AdVideoLoad", SaveManager._inst.uid, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        StatHttpPost(url, action);
    }
    /// <summary>
    /// 广告加载成功
    /// </summary>
    public void AdVideoLoadSucc()
    {
        if (string.IsNullOrEmpty(SaveManager._inst.uid))
        {
            GameServer.Instance.Reg();
            return;
        }

        string action = GetCommonLog("AdVideoLoadSucc", SaveManager._inst.uid, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        StatHttpPost(url, action);
    }
    /// <summary>
    /// 广告加载失败
    /// </summary>
    public void AdVideoLoadFailed()
    {
        if (string.IsNullOrEmpty(SaveManager._inst.uid))
        {
            GameServer.Instance.Reg();
            return;
        }

        string action = GetCommonLog("AdVideoLoadFailed", SaveManager._inst.uid, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        StatHttpPost(url, action);
    }
    /// <summary>
    /// 广告CD中
    /// </summary>
    public void AdVideoCD()
    {
        if (string.IsNullOrEmpty(SaveManager._inst.uid))
        {
            GameServer.Instance.Reg();
            return;
        }

        string action = GetCommonLog("AdVideoCD", SaveManager._inst.uid, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        StatHttpPost(url, action);
    }
    /// <summary>
    /// 没有广告
    /// </summary>
    public void AdVideotNone()
    {
        if (string.IsNullOrEmpty(SaveManager._inst.uid))
        {
            GameServer.Instance.Reg();
            return;
        }

        string action = GetCommonLog("AdVideotNone", SaveManager._inst.uid, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        StatHttpPost(url, action);
    }

    /// <summary>
    /// 请求插屏广告展示
    /// </summary>
    public void AdInsertShow()
    {
        if (string.IsNullOrEmpty(SaveManager._inst.uid))
        {
            GameServer.Instance.Reg();
            return;
        }

        string action = GetCommonLog("AdInsertShow", SaveManager._inst.uid, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        StatHttpPost(url, action);
    }

    /// <summary>
    /// 插屏广告展示成功
    /// </summary>
    public void AdInsertShowSucc(int source)
    {
        if (string.IsNullOrEmpty(SaveManager._inst.uid))
        {
            GameServer.Instance.Reg();
            return;
        }

        // Puts the caller's source number in the first extend field, as AdVideoSucc does.
        string action = GetCommonLog("AdInsertShowSucc", SaveManager._inst.uid, source.ToString(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        StatHttpPost(url, action);
    }

    /// <summary>
    /// 插屏广告加载
    /// </summary>
    public void AdInsertLoad()
    {
        if (string.IsNullOrEmpty(SaveManager._inst.uid))
        {
            GameServer.Instance.Reg();
            return;
        }

        string action = GetCommonLog("AdInsertLoad", SaveManager._inst.uid, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        StatHttpPost(url, action);
    }

    /// <summary>
    /// 插屏广告加载成功
    /// </summary>
    public void AdInsertLoadSucc()
    {
        if (string.IsNullOrEmpty(SaveManager._inst.uid))
        {
            GameServer.Instance.Reg();
            return;
        }

        string action = GetCommonLog("AdInsertLoadSucc", SaveManager._inst.uid, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        StatHttpPost(url, action);
    }

    /// <summary>
    /// 插屏广告加载失败
    /// </summary>
    public void AdInsertLoadFailed()
    {
        if (string.IsNullOrEmpty(SaveManager._inst.uid))
        {
            GameServer.Instance.Reg();
            return;
        }

        string action = GetCommonLog("AdInsertLoadFailed", SaveManager._inst.uid, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        StatHttpPost(url, action);
    }
    /// <summary>
    /// 插屏广告CD中
    /// </summary>
    public void AdInsertCD()
    {
        if (string.IsNullOrEmpty(SaveManager._inst.uid))
        {
            GameServer.Instance.Reg();
            return;
        }

        string action = GetCommonLog("AdInsertCD", SaveManager._inst.uid, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        StatHttpPost(url, action);
    }
    /// <summary>
    /// 没有广告
    /// </summary>
    public void AdInsertNone()
    {
        if (string.IsNullOrEmpty(SaveManager._inst.uid))
        {
            GameServer.Instance.Reg();
            return;
        }

        string action = GetCommonLog("AdInsertNone", SaveManager._inst.uid, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        StatHttpPost(url, action);
    }

    #endregion


    /// <summary>
    /// Joins 20 comma-separated fields with no quoting: the log name, the ten common columns, then
    /// the nine extend values. A Start record with version 1.0, uid u1, three mission entries, 5
    /// diamonds and 100 coins reads Start,1.0,1,1,0,0,u1,0,4,5,100 followed by nine commas.
    /// </summary>
    private string GetCommonLog(string logName,string uid, string extend1,string extend2, string extend3,string extend4, string extend5,string extend6, string extend7,string extend8, string extend9) {
        string commonColumn = GetCommonColumn(uid);
        string logFmt = string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10}", logName, commonColumn, extend1, extend2, extend3, extend4,extend5, extend6, extend7, extend8, extend9);
        return logFmt;
    }

    /// <summary>
    /// 获取通用字段
    /// </summary>
    private string GetCommonColumn(string uid) {
        // Reads live player data on every call, so each record carries the balances at the moment
        // it is built.
        string version      = Application.version;                              // 版本号
        string appKey       = "1";                                              // 应用ID
        string channel      = "1";                                              // 渠道
        string platform     = "0";                                              // 平台: 1:ios, 2:android
        string deviceId     = "0";                                              // 设备系列化ID
        string reserved     = "0";
        // Level is the count of challenge mission entries plus one: 3 entries give "4", and an
        // empty list gives "1".
        string level        = (SaveManager._inst.playerData.ChallengeMissionData.Count+1).ToString();       // 等级
        string pocket       = SaveManager._inst.playerData.PlayerDiamond.ToString();         // 钻石
        string coin         = SaveManager._inst.playerData.PlayerMoney.ToString();         // 金币
        // Column order is fixed: version, appKey, channel, platform, deviceId, uid, reserved,
        // level, pocket, coin.
        string commonColumn = string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}", version, appKey, channel, platform, deviceId, uid, reserved, level, pocket, coin);
        return commonColumn;
    }

    /// <summary>
    /// Serializes {"log": record} with LitJson and encodes it as UTF-8 on the calling thread, then
    /// does the blocking HTTP work on a background task. The outer task only waits for the inner
    /// one, so the main-thread continuation runs after the request has finished or failed.
    /// </summary>
    private void StatHttpPost(string url, string log) {
        JsonData data = new JsonData();
        data["log"] = log;
        byte[] json = UTF8Encoding.UTF8.GetBytes(data.ToJson());
        // Each post has its own response stream, so one post's result never stands for another's.
        Stream dataStream = null;

        Task.Run(() => {
            var validTask = Task.Run(() => {
                // Each post has its own request and response: posts run at the same time.
                HttpWebRequest request = null;
                HttpWebResponse response = null;
                try {
                    // Set again on every post; the handler is process-wide and applies to every
                    // request made through ServicePointManager, not only this one.
                    System.Net.ServicePointManager.ServerCertificateValidationCallback = (RemoteCertificateValidationCallback)TrustCertificate;

                    Debug.Log("StatServer url ::: " + url);
                    request = (HttpWebRequest)WebRequest.Create(url);
                    request.Method = "POST";
                    request.Timeout = 5000;//五秒超时
                    // Must be set before GetRequestStream is called, and it counts UTF-8 bytes,
                    // not string characters.
                    request.ContentLength = json.Length;

                    // 设置代理
                    if(!string.IsNullOrEmpty(SaveManager._inst.debugProxyAddress)) {
                        Debug.Log("打点启用代理:" + SaveManager._inst.debugProxyAddress);
                        // Expects host:port, and the first two colon-separated parts become host
                        // and port: "proxyhost:8888" gives host proxyhost and port 8888.
                        string[] addressArr = SaveManager._inst.debugProxyAddress.Split(':');
                        Debug.Log("(addressArr[0]:" + addressArr[0]);
                        Debug.Log("(addressArr[1]:" + addressArr[1]);
                        request.Proxy = new WebProxy(addressArr[0], int.Parse(addressArr[1]));
                    }

                    // POST
                    using(var writeStream = request.GetRequestStream()) {
                        // The using block disposes the stream before GetResponse, which completes
                        // the request body.
                        writeStream.Write(json, 0, json.Length);
                    }

                    // Get Response
                    response = (HttpWebResponse)request.GetResponse();
                    // Stored in the outer local so the continuation can tell whether a response
                    // arrived; the response is closed right after, so later code only checks
                    // whether the stream is null.
                    dataStream = response.GetResponseStream();
                    // Closing frees the connection for the next post.
                    response.Close();
                }
                catch(WebException ex) {
                    // Only WebException is caught. A timeout aborts the request through
                    // TimeoutCallback and sets the static TimeOut flag, while other statuses are
                    // only logged.
                    if(ex.Status == WebExceptionStatus.Timeout) {
                        Debug.Log("StatServer download Timeout!!!");
                        TimeoutCallback(request, true);
                    } else {
                        Debug.Log("StatServer download failed!NetWorkException: " + ex.Status);
                    }

                }

            });
            // Blocks the outer background task, not the main thread, until the request finishes.
            // The continuation then moves to the main thread and reads dataStream when it runs, so
            // it sees what the request task assigned.
            validTask.Wait();
        }).ContinueInMainThreadWith(t => OnFinishAdConfigDownload(t, dataStream));

    }

    /// <summary>
    /// Set to true after a timed-out post; this class only ever sets it to true.
    /// </summary>
    public static bool TimeOut = false;
    /// <summary>
    /// Called on the main thread through ContinueInMainThreadWith once per post. A non-null stream
    /// needs no further handling.
    /// </summary>
    public void OnFinishAdConfigDownload(Task t, Stream dataStream) {

        // A caught WebException still leaves the task completed normally, so a null dataStream (this
        // post's) is what signals failure.
        if (t.IsCompleted && dataStream == null) {
            Debug.Log("StatServer download fail!");
            return;
        }

    }

    // Abort the request if the timer fires.
    private void TimeoutCallback(object state, bool timeout) {
        // The WebException handler calls this with timeout set to true; a false value does
        // nothing.
        if(timeout) {
            HttpWebRequest request = state as HttpWebRequest;
            if(request != null) {
                // Aborting through the request passed in as state affects only that post.
                request.Abort();
            }
            TimeOut = true;
        }
    }

    /// <summary>
    /// Returns true only when no SSL policy errors were found, so any certificate the platform's
    /// own checks reject is rejected here too.
    /// </summary>
    private static bool TrustCertificate(object sender, X509Certificate x509Certificate, X509Chain x509Chain, System.Net.Security.SslPolicyErrors sslPolicyErrors) {
        return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
    }

    #endregion

}
