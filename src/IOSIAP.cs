/*
 * Wraps native iOS purchase functions linked into the app binary through DllImport("__Internal"),
 * translating store product identifiers into the short codes BuyProduct expects. Results arrive as
 * string messages to ShowProductList, ProvideContent and isBuyFinish, which nothing in this class
 * calls. isBuyFinish turns "true" into a bool for the callback stored by BuyProductClick.
 * GetInstance instantiates the Resources prefab "panel/Manager_IOS" on first use and keeps it
 * across scene loads.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;


public class IOSIAP : MonoBehaviour
{
    /// <summary>
    /// Filled with one string per ShowProductList message and replaced by an empty list before each
    /// product info request.
    /// </summary>
    public List<string> productInfo = new List<string>();
    private static IOSIAP instance = null;

    [DllImport("__Internal")]
    private static extern void InitIAPManager();

    [DllImport("__Internal")]
    private static extern bool IsProductAvailable();

    [DllImport("__Internal")]
    private static extern void RequstProductInfo(string s);

    [DllImport("__Internal")]
    private static extern void BuyProduct(string s);

    [DllImport("__Internal")]
    private static extern void IsLogin();

    private static System.Action<bool> IsBuyCallBack;
    private static Dictionary<string, int> mj;

    public static IOSIAP GetInstance()
    {
        if (instance == null)
        {
            instance = Instantiate(Resources.Load<IOSIAP>("panel/Manager_IOS"));
            DontDestroyOnLoad(instance.gameObject);
        }
        return instance;
    }

    // 显示商品列表
    void ShowProductList(string s)
    {
        Debug.Log("获取product列表:" + s);
        productInfo.Add(s);
    }

    void ProvideContent(string s)
    {
        Debug.Log("获取商品回执 : " + s);
    }

    public void init()
    {
    }


    void Start()
    {

    }

    /// <summary>
    /// 商品购买
    /// </summary>
    /// <param name="priductid"></param>
    public void BuyProductClick(string priductid, System.Action<bool> callback)
    {
        // When the native check answers false, only a log line is written and the info request is
        // skipped; the callback is still stored and the switch below still runs.
        if(!IsProductAvailable())
        {
            Debug.Log("无法购买此商品！请联系客服！");
        }
        else
        {
            productInfo = new List<string>();
            // Tab-separated list of the same codes used in the switch below.
            RequstProductInfo("1\t2\t3\t4\t6\t7\t8\t9\t10\t11\t15\t14");
        }
        IsBuyCallBack = callback;
        // An identifier not listed here starts no purchase, so this request gets no answer.
        switch (priductid)
        {
            case "com.freegames.ballsmonster_0.99":
                BuyProduct("1");
                break;
            case "com.freegames.ballsmonster_1.99":
                BuyProduct("2");
                break;
            case "com.freegames.ballsmonster_2.99":
                BuyProduct("3");
                break;
            case "com.freegames.ballsmonster_5.99":
                BuyProduct("4");
                break;
            case "com.freegames.ballsmonster_pg_0.99":
                BuyProduct("6");
                break;
            case "com.freegames.ballsmonster_pg_1.99":
                BuyProduct("7");
                break;
            case "com.freegames.ballsmonster_pg_2.99":
                BuyProduct("8");
                break;
            case "com.freegames.ballsmonster_pg_4.99":
                BuyProduct("9");
                break;
            case "com.freegames.ballsmonster_pg_7.99":
                BuyProduct("10");
                break;
            case "com.freegames.ballsmonster_pg_8.99":
                BuyProduct("11");
                break;
            case "com.freegames.ballsmonster_pg_19.99":
                BuyProduct("14");
                break;
            case "com.freegames.ballsmonster_noads_2.99":
                BuyProduct("15");
                break;
        }
    }

    public void isBuyFinish(string finish)
    {
        // Only the exact string "true" is a success; with no stored callback the answer is
        // dropped.
        if (IsBuyCallBack != null)
            IsBuyCallBack(finish == "true");
    }
}
