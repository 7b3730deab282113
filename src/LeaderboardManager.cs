/*
 * Global singleton linking the game to platform sign-in, the score leaderboard and link sharing.
 * GetInstance finds a scene object named LeaderboardManager or instantiates the prefab from
 * Resources; Awake keeps it across scene loads and initialises or activates the Facebook SDK.
 * Google Play Games is set up only when ShowLeaderboard finds no signed-in user, and scores are
 * reported only while signed in.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Facebook.Unity;

public class LeaderboardManager : MonoBehaviour {



    private string BoardName = "YOUR_LEADERBOARD_ID"; //要用到哪个榜单的iD
    private string gameName = "Tap Tap Dunk";
    private static LeaderboardManager m_instance;
    public static LeaderboardManager GetInstance()
    {
        if (m_instance == null)
        {
            GameObject go = GameObject.Find("LeaderboardManager");
            if (go!=null)
            {
                m_instance= go.GetComponent<LeaderboardManager>();
                return m_instance;
            }
            
        }
        if (m_instance == null)
        {
            LeaderboardManager lm = Instantiate(Resources.Load<LeaderboardManager>("MobileManager/LeaderboardManager"));
            // Renamed so a later GameObject.Find by name locates this copy.
            lm.name = "LeaderboardManager";
            m_instance = lm.GetComponent<LeaderboardManager>();
        }
        return m_instance;
    }


    /// <summary>
    /// Filled by a successful sign-in and kept static.
    /// </summary>
    private static string UserID;       //使用者ID
    private static string UserName;     //使用者名字
    public void Awake()
    {
        DontDestroyOnLoad(this);   //自动成为全局物件
        if (!FB.IsInitialized)
        {
            FB.Init(); //初始化login用
        }
        else { FB.ActivateApp(); } //激活app
    }
    private void initLeaderboard()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()        
                .Build(); //创造客户端设定
        PlayGamesPlatform.InitializeInstance(config); //使用客户端设定
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate(); //激活
        //使用login功能
        Social.localUser.Authenticate((bool success) =>
            {
                if (success)     //login成功
                {
                    UserID = Social.localUser.id;       //取得登入者ID
                    UserName = Social.localUser.userName;   //取得登入者名字
                    Debug.Log("------------登录成功");
                    Debug.Log("用户ID：" + UserID);
                    UpdateScore(GameManager.SaveManager.scoreTop);

                }
                else { Debug.Log("------------登录失败"); }     //login失败
            });
    }

    //显示我的战绩
    public void ShowLeaderboard()
    {
        // When not signed in, this starts sign-in instead of opening the board, so the board shows
        // only on a later call.
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            initLeaderboard();
        }

    }
    public void UpdateScore(long score)
    {
        // Without a signed-in user the score is dropped without any log.
        if (Social.localUser.authenticated)
        {
            print("分数：" + score);
            Social.ReportScore(score, BoardName, (bool finish) =>
            {
                if(finish)
                {
                    Debug.Log("分数上传成功");
                }else
                {
                    Debug.Log("分数上传失败");
                }
            });
        }
    }

    // FB分享链接
    public void Share()
    {
        string url = "https://share.example/game-page";
        // The outcome of the share dialog goes to HandleResult.
        FB.ShareLink(
            new Uri(url),
            gameName,
            "Hi, The Best Waiting To Challenge!",
            new Uri("https://share.example/game-image.png"),
             HandleResult);
    }
    protected void HandleResult(IResult result)
    {
        // Checks run in order: null, then an error text, then cancellation, then a non-empty raw
        // result, else empty; only the first match is logged.
        if (result == null)
        {
            Debug.Log("Null Response\n");
            return;
        }

        // Some platforms return the empty string instead of null.
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error Response:\n" + result.Error);
        }
        else if (result.Cancelled)
        {
            Debug.Log("Cancelled Response:\n" + result.RawResult);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log("Success Response:\n" + result.RawResult);
        }
        else
        {
            Debug.Log("Empty Response\n");
        }

        // The result's text form is logged for every non-null result.
        Debug.Log("结果："+result.ToString());
    }
}
