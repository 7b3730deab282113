/*
 * Connects game code to the current Android activity. Every request is a Java method call on the
 * activity object fetched in Awake, and most ad requests go through the Java method "ShowAds",
 * which takes a callback method name, a numeric code string and an extra argument. Answers come
 * back through the public callback methods named in that first argument. Each of those turns the
 * string "true" into a bool and passes it to a static delegate stored just before the request.
 * Each kind of request has only one static slot, so a second request of the same kind made before
 * the first answer arrives replaces the earlier callback.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class AndroidManager : MonoBehaviour
{
    /// <summary>
    /// Activity object obtained in InitData; it is null until Awake has run, and every Java call
    /// below goes through it.
    /// </summary>
    private AndroidJavaObject m_JavaObject;
    #region 回调 static

    #region 广告视频2.0
    /// <summary>
    /// Raised by ShowVideoAds and ShowVideoAds_Down when the readiness check answers false;
    /// MobileManager assigns it in its Awake.
    /// </summary>
    public UnityEngine.Events.UnityAction VideoIsNotReady;
    #endregion

    private static AndroidManager m_Instance = null;
    /// <summary>
    /// Each static slot holds the callback of the latest request of its kind and is read by the
    /// matching callback method; it is not cleared after use, so a repeated answer calls it again.
    /// </summary>
    private static System.Action<bool> VideoNeedDownloadCallBack;
    private static System.Action<bool> VideoAdsCallBack;
    private static System.Action<bool> VideoAdsReadyCallBack;
    private static string payID;
    private static System.Action<string> PaymentCallBack;
    private static System.Action<bool> InterstitialAdsCallBack;
    private static System.Action<bool> InterstitialAdsReadyCallBack;
    #endregion
    /// <summary>
    /// Reuses the registered instance or a scene object named "AndroidManager"; otherwise
    /// instantiates the prefab at Resources path "MobileManager/AndroidManager", whose Awake also
    /// sets m_Instance.
    /// </summary>
    public static AndroidManager Create()
    {
        if (m_Instance == null)
        {
            GameObject go = GameObject.Find("AndroidManager");
            if (go != null)
            {
                m_Instance = go.GetComponent<AndroidManager>();
            }
        }
        if (m_Instance == null)
        {
            AndroidManager manager =
                 Instantiate<AndroidManager>(Resources.Load<AndroidManager>("MobileManager/AndroidManager"));
            // Instantiate appends "(Clone)" to the name, so renaming lets the GameObject.Find
            // lookup above match this object.
            manager.name = "AndroidManager";
            m_Instance = manager.GetComponent<AndroidManager>();
        }

        return m_Instance;
    }


    private void Awake()
    {
        m_Instance = this;
        // Keeps the object and its stored callbacks alive across scene loads.
        DontDestroyOnLoad(this);
        //初始化数据
        InitData();
    }

    /// <summary>
    /// 初始化Java对象
    /// </summary>
    private void InitData()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        if (unityPlayer != null)
        {
            //使用Java类获得当前活动
            m_JavaObject = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }

    private int m_PushIndex = 0;
    private string m_PushText;
    /// <summary>
    /// Sends a notification text to Java and advances a counter kept in PlayerPrefs under "Push"
    /// that runs 1, 2, 3, 4, 1: a stored 4 is reset to 0 and then incremented to 1. Only the text
    /// reaches Java; the counter is just saved.
    /// </summary>
    public void Push(string push)
    {
        // Compared with the last text sent this session only; m_PushText starts null, so the first
        // non-null text always goes through.
        if (m_PushText == push)
            return;
        m_PushIndex = PlayerPrefs.GetInt("Push"); //推送编号！
        if (m_PushIndex >= 4)
        {
            m_PushIndex = 0;
        }
        m_PushText = push;
        m_PushIndex++;
        PlayerPrefs.SetInt("Push", m_PushIndex);
        PlayerPrefs.Save();
        m_JavaObject.Call("GetPushText", m_PushText);
    }

    /// <summary>
    /// 统计-无填写
    /// </summary>
    /// <param name="type">类型</param>
    /// <param name="source">来源</param>
    /// <param name="remark">备注</param>
    /// <param name="number">次数从1开始</param>
    public void CheckPoint(string type, string source, string remark, string number)
    {
        m_JavaObject.Call("CheckPoint", type, source, remark, number);
    }

    #region 通栏广告

    public void CheckRunTime(string tip, float playTime)
    {
        // Example: tip "load" and playTime 1.23456 give "---->>>> load -->> 1.235"; the format
        // rounds to three decimals using the current culture's separator.
        string str = "---->>>> " + tip + " -->> " + playTime.ToString("0.000");
        m_JavaObject.Call("CheckRunTime", str);
    }


    /// <summary>
    /// 横屏底部-弹
    /// </summary>
    public void ShowIntersAds()
    {
        // The callback name is empty, so no answer is routed back for this show request.
        m_JavaObject.Call("ShowAds", string.Empty, "2", string.Empty);
    }

    /// <summary>
    /// 横屏底部  返回一个bool值 如果成功则可以显示 否则不显示
    /// </summary>
    public void ShowIntersAds(System.Action<bool> callback)
    {
        // Asks for interstitial readiness first, and only then stores the callback and shows the
        // ad; when the answer is false nothing else happens and callback is never invoked.
        InterstitialIsReady(ready =>
        {
            if (ready)
            {
                InterstitialAdsCallBack = callback;
                m_JavaObject.Call("ShowAds", "WatchInterstitialCallback", "2", string.Empty);
            }
        });
    }

    /// <summary>
    /// 底部banner-展示
    /// </summary>
    public void ShowBanner()
    {
        m_JavaObject.Call("ShowAds", string.Empty, "15", string.Empty);
    }

    /// <summary>
    /// 底部banner-关闭
    /// </summary>
    public void CloseBanner()
    {
        m_JavaObject.Call("ShowAds", string.Empty, "16", string.Empty);
    }

    /// <summary>
    /// 无广告按钮
    /// </summary>
    /// <param name="isNoAds">If set to <c>true</c> is no ads.</param>
    public void NoAds(bool isNoAds)
    {
        if (isNoAds)
        {
            m_JavaObject.Call("ShowAds", string.Empty, "18", "true");
        }
        else
        {
            m_JavaObject.Call("ShowAds", string.Empty, "18", "false");
        }
    }

    #endregion

    #region 视频广告

    /// <summary>
    /// 是否需要显示下载视频需要连接网络 确保接通
    /// </summary>
    public void VideoAdsIsNeedToDownload(System.Action<bool> callback)
    {
        // The callback is stored before the Java call so the answer, whenever it arrives, finds
        // it.
        VideoNeedDownloadCallBack = callback;
        m_JavaObject.Call("ShowAds", "VideoNeedDownload", "17", string.Empty);
    }

    /// <summary>
    /// Java回调判断是否返回成功
    /// </summary>
    public void VideoNeedDownload(string finish)
    {
        // Only the exact string "true" counts as true; any other text, including null, gives
        // false, and with no stored callback the answer is dropped.
        if (VideoNeedDownloadCallBack != null)
            VideoNeedDownloadCallBack(finish == "true");
    }

    /// <summary>
    /// 显示更多游戏广告
    /// </summary>
    public void ShowMoreGamesAds()
    {
        m_JavaObject.Call("ShowAds", string.Empty, "5", string.Empty);
    }

    /// <summary>
    /// 判断当前视频广告是否准备好 默认是false
    /// showType 显示的类型
    /// callback 回调
    /// </summary>
    public void VideoAdsIsReady(string showType, System.Action<bool> callback)
    {
        VideoAdsReadyCallBack = callback;
        m_JavaObject.Call("ShowAds", "VideoAdsIsReadyCallback", "8", showType);
    }
    //插屏视频是否准备好
    public void InterstitialIsReady(System.Action<bool> callback)
    {
        InterstitialAdsReadyCallBack = callback;
        m_JavaObject.Call("ShowAds", "InterstitialAdsIsReadyCallback", "19", string.Empty);
    }


    /// <summary>
    /// Same two-step flow as ShowVideoAds but requests code "14" instead of "7"; callback runs only
    /// after a ready answer, otherwise VideoIsNotReady is raised and callback is not invoked.
    /// </summary>
    public void ShowVideoAds_Down(string showType, System.Action<bool> callback)
    {
        VideoAdsIsReady(showType, ready =>
        {
            if (ready)
            {
                VideoAdsCallBack = callback;
                m_JavaObject.Call("ShowAds", "WatchVideoCallback", "14", showType);
            }
            else
            {
                if (VideoIsNotReady != null)
                {
                    VideoIsNotReady();
                }
            }
        });
    }

    /// <summary>
    /// Another VideoAdsIsReady call before this answer arrives replaces the stored delegate, so a
    /// show request waiting on the earlier one never continues.
    /// </summary>
    public void VideoAdsIsReadyCallback(string finish)
    {
        if (VideoAdsReadyCallBack != null)
            VideoAdsReadyCallBack(finish == "true");
    }

    public void InterstitialAdsIsReadyCallback(string finish)
    {
        if (InterstitialAdsReadyCallBack != null)
            InterstitialAdsReadyCallBack(finish == "true");
    }

    /// <summary>
    /// 看视频 （可以获得金币的视频）
    /// </summary>
    public void ShowVideoAds(string showType, System.Action<bool> callback)
    {
        VideoAdsIsReady(showType, ready =>
        {
            if (ready)
            {
                VideoAdsCallBack = callback;
                m_JavaObject.Call("ShowAds", "WatchVideoCallback", "7", showType);
            }
            else
            {
                if (VideoIsNotReady != null)
                {
                    VideoIsNotReady();
                }
            }
        });
    }


    /// <summary>
    /// Java回调判断是否返回成功
    /// </summary>
    public void WatchVideoCallback(string finish)
    {
        // Shared by ShowVideoAds and ShowVideoAds_Down, so whichever of them stored
        // VideoAdsCallBack last receives the result.
        if (VideoAdsCallBack != null)
            VideoAdsCallBack(finish == "true");
    }

    public void WatchInterstitialCallback(string finish)
    {
        if (InterstitialAdsCallBack != null)
            InterstitialAdsCallBack(finish == "true");
    }

    #endregion

    #region 支付(国内特供版专用)

    /// <summary>
    /// 开始支付
    /// </summary>
    /// <param name="itemID">Item I.</param>
    public void Payment(string itemID, System.Action<string> callback)
    {
        PaymentCallBack = callback;
        m_JavaObject.Call("Payment", itemID);
    }

    /// <summary>
    /// 支付成功
    /// </summary>
    public void PaymentSuccess(string itemID)
    {
        if (PaymentCallBack != null)
            PaymentCallBack(itemID);
    }

    /// <summary>
    /// 支付失败  输入NULL
    /// </summary>
    public void PaymentFail(string fail)
    {
        // The fail text is ignored; string.Empty is the failure signal, which
        // MobileManager.UseRMBBuy filters out.
        if (PaymentCallBack != null)
            PaymentCallBack(string.Empty);
    }

    #endregion

    public static bool CheckNotify()
    {
        // Static but reads m_Instance, so Create must have run first; returns the boolean from the
        // Java method "CheckNotifyReceive".
        bool b = m_Instance.m_JavaObject.Call<bool>("CheckNotifyReceive");
        return b;
    }
}
