/*
 * Central MonoBehaviour that finds the sibling manager components on its GameObject, starts them
 * in a fixed order and exposes them through static properties. Awake collects each manager and
 * calls OnAwake, then Start calls OnStart in an order where later managers read earlier ones, such
 * as CameraManager reading UIManager and BorderManager reading CameraManager; it then hooks up the
 * mobile ad and analytics callbacks and opens the first panel. The static accessors work only once
 * Awake has set Instance, and the static gameState is reported on pause and quit.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;
using MeldeZa;
using UnityEngine.Events;

/// <summary>
/// States are cast to int for the pause and quit checkpoints, so the explicit values are what get
/// reported.
/// </summary>
public enum GameState {
    Open = 0,
    InGame=1,

    Fail=2,
    //本来游戏中但是游戏暂停了
    Pause = -2,
    Challenge = 3,
    Shop = 4,
    Revive = 5,
}
/// <summary>
/// Two-step start-up that GameManager calls on each manager: OnAwake from Awake, OnStart from Start.
/// </summary>
public interface IManager
{
    void OnAwake();
    void OnStart();
}
public class GameManager : MonoBehaviour {

    [Header("游戏总控制数据")]
    [SerializeField] private int m_FrameRate = 60;
    /// <summary>
    /// Static and shared by all code, independent of Instance.
    /// </summary>
    public static GameState gameState = GameState.Open;
    private UIManager m_UIManager;
    private CameraManager m_CameraManager;
    private BorderManager m_BorderManager;
    private PlayerManager m_PlayerManager;
    private StageManager m_StageManager;
    private ParticleManager m_ParticleManager;
    private SpawnPool m_Pool;
    private FPScounter m_FPScounter;
    private SaveManager m_SaveManager;
    private ItemManager m_ItemManager;
    private AudioSoundManager m_AudioSoundManager;
	/// <summary>
	/// Replaced in Awake by "v" plus Application.version.
	/// </summary>
	private string m_Version = "v1.0.0";
    private float m_StartGameTime;

	[Header("测试控制数据")]
    [SerializeField] private bool m_isDebug = false;
    [SerializeField]private int m_TestLevel = -1;
    public bool IsUseAchievement;
    public static GameManager Instance;
    /// <summary>
    /// Every static accessor below goes through this check, returning null, false or 0 and logging
    /// an error while Instance is not yet set.
    /// </summary>
    private static bool InitFinished()
    {
        if(Instance == null)
        {
            Debug.LogError("GameManager没有初始化完毕!");
            return false;
        }
        return true;
    }
    public static UIManager UIManager
    {
        get
        {
            if(InitFinished() ==false)
            {
                return null;
            }
            return Instance.m_UIManager;
        }
    }
    public static CameraManager CameraManager
    {
        get
        {
            if(InitFinished() ==false)
            {
                return null;
            }
            return Instance.m_CameraManager;
        }
    }
    public static BorderManager BorderManager
    {
        get
        {
            if(InitFinished() ==false)
            {
                return null;
            }
            return Instance.m_BorderManager;
        }
    }
    public static PlayerManager PlayerManager
    {
        get
        {
            if(InitFinished() ==false)
            {
                return null;
            }
            return Instance.m_PlayerManager;
        }
    }
    public static StageManager StageManager
    {
        get
        {
            if(InitFinished() ==false)
            {
                return null;
            }
            return Instance.m_StageManager;
        }
    }
    public static ParticleManager ParticleManager
    {
        get
        {
            if(InitFinished() ==false)
            {
                return null;
            }
            return Instance.m_ParticleManager;
        }
    }
    public static SaveManager SaveManager
    {
        get
        {
            if(InitFinished() ==false)
            {
                return null;
            }
            return Instance.m_SaveManager;
        }
    }
    public static ItemManager ItemManager
    {
        get
        {
            if (InitFinished() == false)
            {
                return null;
            }
            return Instance.m_ItemManager;
        }
    }
    public static bool debug
    {
        get
        {
            if(InitFinished()==false)
            {
                return false;
            }
            return Instance.m_isDebug;
        }
        set
        {
            if(InitFinished()==false)
            {
                return;
            }
            Instance.m_isDebug = value;
            // Turning debug on or off also shows or hides the FPS counter.
            Instance.m_FPScounter.enabled = value;
        }
    }
    public static string version
    {
        get
        {
            if(InitFinished()==false)
            {
                return null;
            }
            return Instance.m_Version;
        }
    }
    public static SpawnPool pool
    {
        get
        {
            if(InitFinished()==false)
            {
                return null;
            }
            return Instance.m_Pool;
        }
    }
    public static float startGameTime
    {
        get
        {
            if (InitFinished() == false)
            {
                return 0;
            }
            return Instance.m_StartGameTime;
        }
    }
    public static float playGameTime
    {
        get
        {
            if (InitFinished() == false)
            {
                return 0;
            }
            // Real-time seconds since this Awake ran, unaffected by Time.timeScale, e.g. 90.5 when
            // Awake ran at 0.5 s and 91 s have passed since startup.
            return Time.realtimeSinceStartup - Instance.m_StartGameTime;
        }
    }
    public static AudioSoundManager soundManager
    {
        get
        {
            if (InitFinished() == false)
            {
                return null;
            }
            return Instance.m_AudioSoundManager;
        }
    }
    private void Awake()
    {
        m_StartGameTime = Time.realtimeSinceStartup;
        LanguageMananger.GetInstance();
        // All managers are looked up on this same GameObject; a missing one makes its OnAwake or
        // OnStart call below throw.
        m_UIManager = GetComponent<UIManager>();
        m_CameraManager = GetComponent<CameraManager>();
        m_BorderManager = GetComponent<BorderManager>();
        m_PlayerManager = GetComponent <PlayerManager>();
        m_StageManager = GetComponent<StageManager>();
        m_Pool = GetComponent<SpawnPool>();
        m_ParticleManager = GetComponent<ParticleManager>();
        m_SaveManager = GetComponent<SaveManager>();
        m_ItemManager = GetComponent<ItemManager>();
        m_AudioSoundManager = GetComponent<AudioSoundManager>();

        m_FPScounter = gameObject.AddComponent<FPScounter>();
        m_FPScounter.enabled = m_isDebug;

        // Logging is switched off here, so Debug calls from then on produce no output; screen
        // sleep is disabled and the frame rate fixed to m_FrameRate.
        Debug.unityLogger.logEnabled =false;
        Screen.sleepTimeout = -1;
        Application.targetFrameRate = m_FrameRate;

        m_Version = "v" + Application.version;

        // Save and sound managers wake first, then the rest.
        m_SaveManager.OnAwake();
        m_AudioSoundManager.OnAwake();

        m_UIManager.OnAwake();
        m_CameraManager.OnAwake();
        m_BorderManager.OnAwake();
        m_PlayerManager.OnAwake();
        m_ParticleManager.OnAwake();
        m_StageManager.OnAwake();

        // Instance is set only after every OnAwake, so the static accessors return null if a
        // manager calls them inside its OnAwake; in OnStart they work.
        Instance = this;
        Debug.Log("游戏时间--Awake--"+playGameTime);
    }
    void Start()
    {
        // Order matters: UIManager starts before CameraManager, which reads its canvas scaler, and
        // CameraManager before BorderManager, which reads containerSize.
        m_SaveManager.OnStart();
        m_AudioSoundManager.OnStart();
        m_UIManager.OnStart();
        m_CameraManager.OnStart();
        m_BorderManager.OnStart();
        m_PlayerManager.OnStart();
        m_ParticleManager.OnStart();
        m_StageManager.OnStart();
        CheckMoblieManager();
        GameMain();
    }
    public void GameMain()
    {
        // A test level is entered directly only with debug on and a level of 0 or more; the
        // default -1 opens the normal start panel.
        if(m_isDebug && m_TestLevel>=0)
        {
            TestStartLevel(m_TestLevel);
        }
        else
        {
            m_UIManager.OpenOpenPanel();
        }
        
    }
    /// <summary>
    /// 测试直接进入某关卡
    /// </summary>
    /// <param name="level"></param>
    private void TestStartLevel(int level)
    {
        m_StageManager.StartGame(level);
        Panel_BG.Hide();
    }
    /// <summary>
    /// 通知手机信息
    /// </summary>
    private void CheckMoblieManager()
    {
        LeaderboardManager leader = LeaderboardManager.GetInstance();
        MobileManager mobileManager = MobileManager.GetInstance();
        // Audio is muted while a video ad is shown and set back to the saved mute setting when it
        // completes.
        mobileManager.WaitForShowVideo = delegate () {
            GameManager.soundManager.isMute = true;
        };
        mobileManager.VideoIsNotReady = delegate ()
        {
            Debug.LogWarning("视频没有准备好");
        };
        mobileManager.ShowVideoComplete = delegate ()
        {
            GameManager.soundManager.isMute = GameManager.SaveManager.isMute;
        };
        // The saved no-ads flag is passed on at every start.
        MobileManager.NoAds(SaveManager.isNoAds);
        //推送消息
        Debug.LogWarning("设置推送文字");
        MobileManager.Push("Coming on and Relaxing Your Brain");
        MobileManager.CheckPoint("Home_game",string.Empty,string.Empty,string.Empty);
    }
    /// <summary>
    /// 游戏被最小化调用
    /// </summary>
    /// <param name="pause"></param>
    void OnApplicationPause(bool pause)
    {
        // Only pausing is reported, not resuming, together with the current state number.
        if(pause)
        {
            MobileManager.CheckPoint("game_pause",string.Empty,((int)GameManager.gameState).ToString(),string.Empty);
        }
    }
    /// <summary>
    /// 游戏退出调用
    /// </summary>
    void OnApplicationQuit()
    {
        MobileManager.CheckPoint("game_quit",string.Empty,((int)GameManager.gameState).ToString(),string.Empty);
    }
}
