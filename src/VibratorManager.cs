/*
 * Singleton that routes haptics, store rating and device-ID requests to native code. On Android,
 * Awake creates a Java bridge object that the vibrate and ID calls depend on, so Awake must run
 * before them. On iOS, calls go to native functions linked into the app. Other platforms do
 * nothing or get null.
 */
using UnityEngine;
using GameFramework;

public class VibratorManager :Singleton<VibratorManager>
{


    private AndroidJavaObject ajoVibrator;

    public override void Awake()
    {
        base.Awake();
        //初始化Vibrator
        // The Android bridge exists only on Android; the calls below use it only there.
        if (Application.platform == RuntimePlatform.Android)
        {
            ajoVibrator = new AndroidJavaObject("com.fenrerel.Vibrator.library.Unity2AndriodVibrator");
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    #region Vibrator API

    /// <summary>
    /// 震动指定毫秒
    /// </summary>
    /// <param name="milliseconds"></param>
    public void Vibrator(int milliseconds)
    {
        // The duration is passed through unchanged. The Java call's bool result is discarded, and
        // other platforms do nothing.
        switch (Application.platform)
        {
            //Android
            case RuntimePlatform.Android:
                ajoVibrator.Call<bool>("Vibrate", milliseconds);
                break;
            //ios
            case RuntimePlatform.IPhonePlayer:
                _IosVibrator(milliseconds);
                break;
        }
    }

    /// <summary>
    /// "__Internal" binds to a symbol statically linked into the iOS player, so a native plugin
    /// must export _IosVibrator.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern void _IosVibrator(int milliseconds);
    #endregion
    #region MyRegion
    /// <summary>
    /// 应用内进入应用市场进行评价
    /// </summary>
    public void ShowRate()
    {

        // Android opens a store page through Application.OpenURL, while iOS hands off to native
        // code. Other platforms do nothing.
        switch (Application.platform)
        {
            //Android
            case RuntimePlatform.Android:
                //使用包名打开googleplay市场
                string url = "https://play.google.com/store/apps/details?id=YOUR_ANDROID_PACKAGE_ID";
                Application.OpenURL(url);
                break;
            case RuntimePlatform.IPhonePlayer:
                u3d_showRate();
                break;

        }
    }
    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern void u3d_showRate();
    #endregion

    #region MyRegion
    /// <summary>
    /// 获取设备唯一标识
    /// </summary>
    public  string GetIDFA()
    {
        // Returns null outside Android and iOS, including in the Editor, so callers must handle
        // null.
        switch (Application.platform)
        {
            //Android
            case RuntimePlatform.Android:
                return ajoVibrator.Call<string>("GetIDFA");
            case RuntimePlatform.IPhonePlayer:
                return u3d_getIDFA();
            default:
                return null;


        }
    }
    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern string u3d_getIDFA();
    #endregion



}
