/*
 * Static front end for platform services: each static method forwards to the AndroidManager held
 * by the single MobileManager instance. Those methods read m_Instance directly, so GetInstance
 * must have run, or a MobileManager object must have woken, before any of them is called. Methods
 * that take a callback wrap the UnityAction in a lambda that checks it for null, so callers may
 * pass null.
 */
using UnityEngine;
using UnityEngine.Events;

public class MobileManager : MonoBehaviour
{
    private static MobileManager m_Instance;
    private AndroidManager m_AndroidManager;
    public UnityAction VideoIsNotReady;
    public UnityAction WaitForShowVideo;
    public UnityAction ShowVideoComplete;

    /// <summary>
    /// Looks for a scene object named "MobileManager" first, then instantiates the prefab at
    /// Resources path "MobileManager/MobileManager"; Instantiate runs Awake, which also sets
    /// m_Instance.
    /// </summary>
    public static MobileManager GetInstance()
    {
        if (m_Instance == null)
        {
            GameObject go = GameObject.Find("MobileManager");
            if (go != null)
            {
                m_Instance = go.GetComponent<MobileManager>();
            }
        }
        if (m_Instance == null)
        {
            MobileManager go = Resources.Load<MobileManager>("MobileManager/MobileManager");
            MobileManager tempObj = Instantiate(go);
            tempObj.name = "MobileManager";
            m_Instance = tempObj.GetComponent<MobileManager>();
        }
        return m_Instance;
    }
    /// <summary>
    /// 初始化移动平台接口，所有手机平台的方法（比如Android平台下的支付、广告等等）
    /// </summary>
    private void Awake()
    {

        m_Instance = this;
        DontDestroyOnLoad(this);
        // Bringing up this manager also finds or creates the AndroidManager, so the static methods
        // below have a target.
        m_AndroidManager = AndroidManager.Create();

        // Plain assignment replaces any handler already set on AndroidManager; the lambda reads
        // this class's VideoIsNotReady only when raised, so handlers assigned here later are still
        // reached.
        m_AndroidManager.VideoIsNotReady = () =>
        {
            if (VideoIsNotReady != null)
            {
                VideoIsNotReady();
            }
        };
    }

    void Start()
    {

    }

    /// <summary>
    /// 跳转推送界面
    /// </summary>
    /// <param name="push">Push.</param>
    public static void Push(string push)
    {
        m_Instance.m_AndroidManager.Push(push);
    }

    #region 统计

    /// <summary>
    /// 统计-无填写
    /// </summary>
    /// <param name="type">类型</param>
    /// <param name="source">来源</param>
    /// <param name="remark">备注</param>
    /// <param name="number">次数</param>
    public static void CheckPoint(string type, string source = "", string remark = "", string number = "")
    {
        // Missing arguments default to empty strings before reaching Java.
        m_Instance.m_AndroidManager.CheckPoint(type, source, remark, number);
    }

    #endregion

    #region 广告

    /// <summary>
    /// 是否具有广告
    /// </summary>
    /// <param name="isNoAds">If set to <c>true</c> is no ads.</param>
    public static void NoAds(bool isNoAds)
    {
        Debug.Log("+++++" + m_Instance.m_AndroidManager);
        m_Instance.m_AndroidManager.NoAds(isNoAds);
    }

    public static void ShowMoreGamesAds()
    {
        m_Instance.m_AndroidManager.ShowMoreGamesAds();
    }
    /// <summary>
    /// 显示底部Banner
    /// </summary>
    public static void ShowBanner()
    {
        m_Instance.m_AndroidManager.ShowBanner();
    }
    /// <summary>
    /// 关闭底部Banner
    /// </summary>
    public static void CloseBanner()
    {
        m_Instance.m_AndroidManager.CloseBanner();
    }

    /// <summary>
    /// 显示横屏Ads
    /// </summary>
    public static void ShowInterstitial(bool isNoAds)
    {
        // With isNoAds true nothing is sent to Java.
        if (isNoAds)
            return;
        m_Instance.m_AndroidManager.ShowIntersAds();
    }

    /// <summary>
    /// 显示横屏Ads  必须达到一定条件才能显示
    /// </summary>
    ///<param name="isNoAds">是否无广告</param>
    ///<param name="callback">回调函数</param>
    public static void ShowInterstitial(bool isNoAds, UnityAction<bool> callback)
    {
        // Returns before calling AndroidManager, so callback is never invoked when isNoAds is
        // true; it is also never invoked when the interstitial is not ready.
        if (isNoAds)
            return;
        m_Instance.m_AndroidManager.ShowIntersAds(success =>
            {
                if (callback != null)
                {
                    callback(success);
                }
            });
    }

    /// <summary>
    /// 记录运行时间
    /// </summary>
    public static void CheckRunTime(string tip, float playTime)
    {
        m_Instance.m_AndroidManager.CheckRunTime(tip, playTime);
    }

    /// <summary>
    /// 是否准备好横屏Ads  必须达到一定条件才能显示
    /// </summary>
    public static void InterstitialIsReady(UnityAction<bool> callback)
    {
        m_Instance.m_AndroidManager.InterstitialIsReady(success =>
        {
            if (callback != null)
            {
                callback(success);
            }
        });
    }

    /// <summary>
    /// 显示视频Ads
    /// showType 1 是道具 2 安装  3是碎片
    /// </summary>
    /// <param name="showType">Show type.</param>
    /// <param name="callback">Callback.</param>
    public static void ShowVideo(string showType, UnityAction<bool> callback)
    {
        // The callback fires only after a ready answer; when no video is ready the VideoIsNotReady
        // event is raised instead and callback gets nothing.
        m_Instance.m_AndroidManager.ShowVideoAds(showType, success =>
        {
            if (callback != null)
            {
                callback(success);
            }
        });
    }

    /// <summary>
    /// 是否获取广告
    /// </summary>
    /// <param name="showType">显示广告类型</param>
    /// <param name="callback">回调函数</param>
    public static void VideoAdsIsReady(string showType, UnityAction<bool> callback)
    {
        // Shares AndroidManager's single readiness slot with ShowVideo and ShowVideo_Down, so
        // overlapping calls replace each other's pending answer.
        m_Instance.m_AndroidManager.VideoAdsIsReady(showType, success =>
        {
            if (callback != null)
            {
                callback(success);
            }
        });
    }
    public static void VideoAdsIsNeedToDownload(UnityAction<bool> callback)
    {
        m_Instance.m_AndroidManager.VideoAdsIsNeedToDownload(isNeed =>
        {
            if (callback != null)
            {
                callback(isNeed);
            }
        });
    }
    public static void ShowVideo_Down(string showType, UnityAction<bool> callback)
    {
        // Uses the "14" show code in AndroidManager instead of "7"; otherwise it behaves like
        // ShowVideo.
        m_Instance.m_AndroidManager.ShowVideoAds_Down(showType, success =>
        {
            if (callback != null)
            {
                callback(success);
            }
        });
    }

    #endregion

    #region 购买
    /// <summary>
    /// 使用RMB购买
    /// </summary>
    /// <param name="productID">商品ID</param>
    /// <param name="callback">回调函数</param>
    public static void UseRMBBuy(string productID, UnityAction<string> callback)
    {
        m_Instance.m_AndroidManager.Payment(productID, payID =>
        {

            // A failed payment arrives as string.Empty and is dropped here, so callback runs only
            // on success.
            if (payID != string.Empty)
            {
                if (callback != null)
                    callback(payID);
            }
        });
    }
    #endregion
}
