/*
 * Creates the player from a prefab, sets up its rigidbody and passes the player's events out to
 * other managers through public UnityActions. OnAwake must come first: it swaps the serialized
 * prefab for a scene instance and caches the view, controller and avatar that every later call
 * uses. OnStart then wires the player's callbacks to this manager's signals and holds the player
 * in place. Other code subscribes to CheckGameOver, PassRing, TouchLand, TouchRing and
 * TouchRightWall here instead of on the Player.
 */
using UnityEngine;
using UnityEngine.Events;

#region 角色的图片信息
[System.Serializable]
public class PlayerSprite
{
    public string id;
    public Sprite sprite;
    public bool isSpecial;
}

[System.Serializable]
public class PlayerFace
{
    public Sprite sprite;
    public bool isCommon;
}
#endregion


public class PlayerManager : MonoBehaviour, IManager
{
    [SerializeField]
    private Player m_Player;
    [SerializeField]
    private Transform m_Layer;

    [SerializeField]
    private CollisionDetectionMode2D m_CollisionDetection;

    /// <summary>
    /// These five values are passed once to the controller's InitRigidbody in OnAwake.
    /// </summary>
    [Header("avatar刚体参数")]
    [SerializeField]
    private float m_Mass = 0.02f;
    [SerializeField]
    private float m_LinearDrag = 0.2f;
    [SerializeField]
    private float m_AngularDrag = 0.05f;
    [SerializeField]
    private float m_Gravity = 1.5f;
    [SerializeField]
    private RigidbodyInterpolation2D m_Interpolate = RigidbodyInterpolation2D.Interpolate;

    [Header("物理运动参数")]
    [Range(0f, 1f)]
    [SerializeField]
    private float m_AngularReduce = 0.75f;//角度的衰减系数

    [Header("结束参数")]
    [SerializeField]
    private float m_PlayerViewHideTime = 3f;

    //重力系数
    private float m_GravityScale = 0.3f;
    //减速
    private Vector2 m_ForceTimes;

    private PlayerController m_PlayerController;
    private PlayerView m_PlayerView;
    private PlayerAvatar m_PlayerAvatar;

    #region 信号

    /// <summary>
    /// Each signal is raised from a lambda that checks for null at call time, so subscribers can be
    /// added after OnStart.
    /// </summary>
    public UnityAction<DieState> CheckGameOver;
    public UnityAction<Ring, PassRingState> PassRing;
    public UnityAction TouchLand;
    public UnityAction TouchRing;
    public UnityAction TouchRightWall;

    #endregion

    #region getter&&setter

    public PlayerView view
    {
        get
        {
            return m_PlayerView;
        }
    }

    public PlayerController controller
    {
        get
        {
            return m_PlayerController;
        }
    }

    public float gravityScale
    {
        get
        {
            return m_GravityScale;
        }
        set
        {
            // Example: 0.1 becomes 0.3 and 2 becomes 1.5. The clamped value is then applied
            // through the controller, which exists only after OnAwake.
            m_GravityScale = value < 0.3f ? 0.3f : value;
            m_GravityScale = m_GravityScale > 1.5f ? 1.5f : m_GravityScale;
            m_PlayerController.ScaleGravity(m_GravityScale);
        }
    }

    public Vector2 forceTimes
    {
        get { return m_ForceTimes; }
        set { m_ForceTimes = value; }
    }

    public float angularReduce
    {
        get { return m_AngularReduce; }
    }

    public float hideTime
    {
        get { return m_PlayerViewHideTime; }
    }

    public Transform player
    {
        get
        {
            return m_Player.transform;
        }
    }
    public Player PlayerScript
    {
        get
        {
            return m_Player;
        }
    }

    public bool isGameOver
    {
        set { m_Player.isDead = value; }
    }
    #endregion

    #region public methods

    public void OnAwake()
    {
        // After this line, m_Player refers to the new instance under m_Layer instead of the
        // prefab.
        m_Player = Instantiate<Player>(m_Player, m_Layer);
        m_Player.name = "Player";
        m_Player.OnAwake();

        m_PlayerView = m_Player.playerView;
        m_PlayerController = m_Player.playerController;
        // The avatar is cached after the controller is set up, and both come from the same
        // instance.
        m_PlayerController.InitRigidbody(m_Mass, m_LinearDrag, m_AngularDrag, m_Gravity, m_CollisionDetection, m_Interpolate);
        m_PlayerAvatar = m_Player.playerAvatar;
    }

    public void OnStart()
    {
        m_Player.OnStart();

        //球死亡
        m_Player.JustDie = (DieState state) =>
        {
            if (CheckGameOver != null)
                CheckGameOver(state);
        };

        //通过环的状态
        m_Player.PassRing = (Ring passedRing, PassRingState state) =>
        {
            if (PassRing != null)
                PassRing(passedRing, state);
        };

        // A landing goes through TouchBottomLand, so the view is hidden before subscribers hear of
        // it.
        m_Player.TouchLand = TouchBottomLand;
        m_Player.TouchRing = () =>
        {
            if (TouchRing != null)
                TouchRing();
        };
        m_Player.TouchRightWall = () =>
        {
            if (TouchRightWall != null)
                TouchRightWall();
        };

        // Each touch on the controller hides the tip if it is shown, changes the face and plays
        // the jump sound.
        m_PlayerController.TouchDown = TouchAndJump;
        CheckPlayerSprite(GameManager.SaveManager.playerSkin);
        // The player starts held in place. HoldPlayer(false) releases it.
        HoldPlayer(true);


    }

    public void TouchAndJump()
    {
        if (GameManager.UIManager.InGamePanel.m_tip.activeInHierarchy)
        {
            GameManager.UIManager.InGamePanel.Tip = false;
        }
        m_PlayerAvatar.ChageFace(false, false);
        GameManager.soundManager.PlayBallJumpSound();
    }

    public void Init()
    {
        // The player is put back under m_Layer before the player, controller and view reset in
        // that order.
        m_Player.transform.SetParent(m_Layer);
        m_Player.Init();
        m_PlayerController.Init();
        m_PlayerView.Init();
    }

    private void TouchBottomLand()
    {
        m_PlayerView.Hide(true);
        if (TouchLand != null)
            TouchLand();
    }

    public void HoldPlayer(bool isHold)
    {
        m_PlayerController.Stick(isHold);
    }
    public void ShowInPanel()
    {

    }


    public PlayerSprite GetPlayerSprite(string id)
    {
        return m_PlayerAvatar.GetPlayerSprite(id);
    }

    public void CheckPlayerSprite(string id)
    {
        m_PlayerAvatar.CheckPlayerSprite(id);
    }

    public Transform SpawnParticle(string PrefabName)
    {
        // ParticleManager uses this for follow effects, so those effects spawn through the player
        // instead of the shared pool.
        return m_Player.SpawnParticle(PrefabName);
    }
    #endregion



}
