/*
 * Runs one round of a ring-passing game. StartGame resets the counters, loads a StageDataDetail by
 * level from Resources, and configures the player, borders and camera. A short real-time coroutine
 * then builds the rings. In level mode the rings come from the data; in unlimited mode a
 * fixed-length window of random rings is refilled as each one is passed, and difficulty rises with
 * x-position. PlayerManager reaches PassRing, TouchRing, TouchRightWall, TouchLand and
 * CheckGameOver through delegates assigned in OnStart, so OnStart must run before any round.
 * m_Rings is kept in order with index 0 as the next ring to pass, and a loss or finish leads to
 * the GameOver coroutine that saves results and picks the revive, fail or level screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

/// <summary>
/// Implements IManager; OnAwake and OnStart are called from outside, while LateUpdate is driven by
/// Unity itself.
/// </summary>
public class StageManager : MonoBehaviour, IManager {
    [SerializeField]
    private GameObject m_StageLayer;
    public GameObject StageLayer {
        get { return m_StageLayer; }
    }
    #region 关卡变量
    bool m_IsGameStart;
    bool m_IsGameOver;
    /// <summary>
    /// Rings still to be passed, in order; index 0 is the ring made ready for collision and the one
    /// checked against the dead line. It is null after ClearStage until CreateStage fills it.
    /// </summary>
    Ring[] m_Rings;
    float m_TimeScale;
    public float timeScale {
        get {
            return m_TimeScale;
        }
        // Clamps to the range 0.8 to 2 and writes Unity's global Time.timeScale, so all scaled
        // time changes; for example, 2.5 becomes 2 and 0.5 becomes 0.8.
        set {
            m_TimeScale = value > 2f ? 2f : value;
            m_TimeScale = m_TimeScale < 0.8f ? 0.8f : m_TimeScale;
            Time.timeScale = m_TimeScale;
        }
    }
    public bool isGameOver {
        get { return m_IsGameOver; }
        // Setting true also flags PlayerManager and clears m_IsGameStart, which stops LateUpdate's
        // dead-line check; setting false does not restart play, so callers set m_IsGameStart
        // themselves.
        set {
            m_IsGameOver = value;
            if (m_IsGameOver == true) {
                GameManager.PlayerManager.isGameOver = true;
                m_IsGameStart = false;
            }
        }
    }
    // 关卡数据
    StageDataDetail m_Data;
    Transform m_PlayerTransform;

    /// <summary>
    /// Only unlimited mode reads this; it starts at m_StartPosition each round and grows by ring
    /// width plus a random gap for each ring created.
    /// </summary>
    float m_CurrentRingPosition;    // 每一个圆环所在的位置

    #endregion
    #region 参数配置
    [Header("参数")]
    [SerializeField]
    private float m_RingViewScale = 1.5f;
    // 展示圆环效果的时间
    [SerializeField]
    private float m_RingViewHideTime = 3f;
    // 屏幕左侧   不触碰拿到环就死亡的线
    [SerializeField]
    private float m_DeadLine = 3.5f;
    // 开始生成圆环的位置
    [SerializeField]
    private float m_StartPosition = 4.5f;


    /// <summary>
    /// PassRing keeps m_Rings at this length in unlimited mode by appending a new ring for each one
    /// removed.
    /// </summary>
    [SerializeField]
    private int m_PutRingsInListInUnlimit = 5;
    /// <summary>
    /// Bounds of the random gap between consecutive unlimited-mode rings, read through the distance
    /// property.
    /// </summary>
    [SerializeField]
    private float m_DistanceRingsInUnlimit_Min = 2f;
    [SerializeField]
    private float m_DistanceRingsInUnlimit_Max = 4f;
    public float hideTime {
        get {
            return m_RingViewHideTime;
        }
    }
    public float scale {
        get {
            return m_RingViewScale;
        }
    }

    private float m_time;
    public float GameTime {
        get { return m_time; }
        set { m_time = value; }
    }

    /// <summary>
    /// 本局获得的金币
    /// </summary>
    private int m_CoinCount;
    public int GameCoin {
        get { return m_CoinCount; }
        set { m_CoinCount = value; }
    }

    /// <summary>
    /// 游戏结束时消除动画延时
    /// </summary>
    [Header("结束参数")]
    [SerializeField]
    private float m_GameOverWaiTime = 2.5f;
    #endregion

    /// <summary>
    /// Compares the left collider x of the front ring with the player x minus m_DeadLine. With the
    /// player at 10 and a dead line of 3.5, a collider at 6.4 counts as missed and ends the round
    /// with TouchLeftWall. A ring already marked dead is skipped.
    /// </summary>
    private void CheckRingHitLeftWall() {
        Debug.Log("是否有" + m_Rings);
        if (m_Rings == null) {
            return;
        }
        if (m_Rings.Length <= 0) {
            return;
        }
        Ring _checkRing = m_Rings[0];
        bool _isHitLeft = _checkRing.leftColliderTransform.position.x <= m_PlayerTransform.position.x - m_DeadLine;
        if (_isHitLeft && !_checkRing.isDead) {
            CheckGameOver(DieState.TouchLeftWall);
        }
    }
    /// <summary>
    /// 得分
    /// </summary>
    private int m_CurrentScore;
    public int CurrentScore {
        get { return m_CurrentScore; }
    }
    /// <summary>
    /// 总射击数
    /// </summary>
    private int m_TotalShootNum;
    /// <summary>
    /// 总完美数
    /// </summary>
    private int m_TotalPerfectNum;
    /// <summary>
    /// 不间断的完美数量
    /// </summary>
    private int m_UninterruptedPerfectNum;
    /// <summary>
    /// 本关游戏的次数
    /// </summary>
    private int m_PlayedTimes;

    /// <summary>
    /// 可以重生的次数
    /// </summary>
    private int m_RebirthTimes;


    #region 生命周期｜外部调用
    /// <summary>
    /// Keeps the stage layer hidden until a round or revive turns it on.
    /// </summary>
    public void OnAwake() {
        if (m_StageLayer.activeSelf) {
            m_StageLayer.SetActive(false);
        }
    }
    /// <summary>
    /// Hands PlayerManager delegates into this class; without this step, player events never reach
    /// the stage logic.
    /// </summary>
    public void OnStart() {
        PlayerManager _playerManager = GameManager.PlayerManager;
        m_PlayerTransform = _playerManager.player;
        _playerManager.TouchLand = new UnityAction(TouchLand);
        _playerManager.PassRing = new UnityAction<Ring, PassRingState>(PassRing);
        _playerManager.CheckGameOver = new UnityAction<DieState>(CheckGameOver);
        _playerManager.TouchRing = new UnityAction(TouchRing);
        _playerManager.TouchRightWall = new UnityAction(TouchRightWall);
        GameManager.CameraManager.UpdateCameraTarget(GameManager.PlayerManager.player);
    }

    private void LateUpdate() {
        // The walls follow the camera x every frame, even outside a round; only the dead-line
        // check is gated.
        GameManager.BorderManager.WallFollow(GameManager.CameraManager.camera2D.transform.position.x);
        if (isGameOver || !m_IsGameStart) {
            return;
        }
        CheckRingHitLeftWall();
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartGame(int level = 0) {
        m_CoinCount = 0;
        GameManager.gameState = GameState.InGame;
        // Real-time start, which GameOver subtracts to report level play time.
        GameTime = Time.realtimeSinceStartup;
        GameManager.SaveManager.ChangeNewDayPlayTime();
        GameManager.UIManager.CheckNewSkin();
        // When the save reports NewDay equal to 3, a video is offered. A finished view grants 25
        // gold and shows it, and either outcome is logged as a checkpoint with 1 or 0.
        if (GameManager.SaveManager.NewDay == 3) {
            MobileManager.ShowVideo("2", new UnityAction<bool>((bool finish) => {
                if (finish) {
                    GameManager.SaveManager.ChangeGold(25);
                    GameManager.UIManager.InGamePanel.Coin = GameManager.SaveManager.gold;
                    GameManager.UIManager.GetItemsPanel.ShowItem(25, false);
                    GameManager.UIManager.GetItemsPanel.GetItems_OnClose = new System.Action(() => { });
                    MobileManager.CheckPoint("video_third", string.Empty, "1", string.Empty);
                }
                else {
                    MobileManager.CheckPoint("video_third", string.Empty, "0", string.Empty);
                }
            }));
        }
        GameManager.soundManager.PlayGameStart();
        m_StageLayer.SetActive(true);
        // Returns the previous round's rings to the pool before new ones are made.
        ClearStage();
        #region 加载数据
        // The asset must exist at Data/Data_<level>, for example Data/Data_0, because m_Data is
        // read right below.
        m_Data = Resources.Load<StageDataDetail>("Data/Data_" + level);
        #endregion
        #region 参数配置
        m_RebirthTimes = 1;
        m_CurrentScore = 0;
        m_TotalShootNum = 0;
        m_TotalPerfectNum = 0;
        m_UninterruptedPerfectNum = 0;
        // Stays false until CreateStage runs inside Begin, so LateUpdate does not check the dead
        // line while no rings exist.
        m_IsGameStart = false;
        isGameOver = false;
        m_PlayedTimes = 1;
        m_CurrentRingPosition = m_StartPosition;
        timeScale = m_Data.timeScale;
        GameManager.PlayerManager.gravityScale = m_Data.gravityScale;
        GameManager.PlayerManager.forceTimes = m_Data.forceTimes + Vector2.zero;
        GameManager.ParticleManager.Init();
        GameManager.CameraManager.Init();
        // 不论是否是无尽模式 都初始化墙壁
        float _endLine = m_Data.endLine;
        // Unlimited mode passes -1 as the end line instead of the data's endLine.
        _endLine = m_Data.isUnlimited ? -1f : _endLine;
        GameManager.BorderManager.ResetBorder(m_Data.topWallPosition, m_Data.landWallPosition, m_Data.wallHeight, _endLine);
        // The per-level play count is kept only for level mode.
        if (m_Data.isUnlimited == false) {
            GameManager.SaveManager.shopDataManager.AddLevelPlayTimes(level);
        }

        UpdateDecorate();
        #endregion
        Debug.Log("开始关卡 --------> " + level + " | " + GameManager.playGameTime);
        // The rings are built after Begin's short real-time delay, not within this call.
        StartCoroutine(Begin());
    }

    /// <summary>
    /// 设置关卡场景
    /// </summary>
    public void SetInfo() {
        // Resets the scene and followers without loading data or starting a round.
        ClearStage();
        GameManager.PlayerManager.Init();
        GameManager.ParticleManager.Init();
        GameManager.CameraManager.Init();
        GameManager.CameraManager.Follow(true);
    }

    /// <summary>
    /// 根据当前的距离随机生成难度配置
    /// </summary>
    private DifficultDetail CheckProgressInUnlimitMode(float distance) {
        // Bands by x-distance. Up to 5 and up to 50 give fixed small rings at level 0 or 1; later
        // bands roll for the level and raise the chance of Ring_Middle and of the random speed
        // extras.
        DifficultDetail _detail = new DifficultDetail();
        int _random;
        float _range;
        if (distance <= 5f) {
            _detail.level = 0;
            _detail.ringType = "Ring_Small";
            _detail.moveSpeed = 0.01f;
            _detail.rotateSpeed = 0.1f;
        }
        else if (distance <= 50f) {
            _detail.level = 1;
            _detail.ringType = "Ring_Small";
            _detail.moveSpeed = 0.01f;
            _detail.rotateSpeed = 0.1f;
        }
        else if (distance <= 120f) {
            // Rolls of 1 to 2 give level 1, 3 to 7 give level 2 and higher give level 3. Unity's
            // integer Random.Range(1, 11) yields 1 to 10, so small rings appear 80% of the time.
            _random = Utils.RandomRange(1, 11);
            if (_random <= 2) {
                _detail.level = 1;
            }
            else if (_random <= 7) {
                _detail.level = 2;
            }
            else {
                _detail.level = 3;
            }
            _detail.ringType = Random.Range(1, 11) <= 8 ? "Ring_Small" : "Ring_Middle";
            _detail.moveSpeed = 0.01f;
            _detail.rotateSpeed = 0.1f;
        }
        else if (distance <= 260f) {
            // Percent roll: 1 to 20 give level 1, 21 to 55 level 2, 56 to 95 level 3, and the rest
            // level 4.
            _random = Utils.RandomRange(1, 101);
            if (_random <= 20) {
                _detail.level = 1;
            }
            else if (_random <= 55) {
                _detail.level = 2;
            }
            else if (_random <= 95) {
                _detail.level = 3;
            }
            else {
                _detail.level = 4;
            }
            _detail.ringType = Random.Range(1, 11) <= 9 ? "Ring_Small" : "Ring_Middle";
            // _range is reused as the span of a random extra. Here moveSpeed becomes 0.01 plus
            // 0.004 to 0.016, and rotateSpeed becomes 0.1 plus 0.19 to 0.76.
            _range = 0.04f;
            _detail.moveSpeed = 0.01f + Random.Range(_range * 0.1f, _range * 0.4f);
            _range = 1.9f;
            _detail.rotateSpeed = 0.1f + Random.Range(_range * 0.1f, _range * 0.4f);
        }
        else if (distance <= 400f) {
            _random = Utils.RandomRange(1, 101);
            if (_random <= 10) {
                _detail.level = 1;
            }
            else if (_random <= 45) {
                _detail.level = 2;
            }
            else if (_random <= 90) {
                _detail.level = 3;
            }
            else {
                _detail.level = 4;
            }
            // From this band on, middle rings are the 70% case.
            _detail.ringType = Random.Range(1, 11) <= 7 ? "Ring_Middle" : "Ring_Small";
            _range = 0.04f;
            _detail.moveSpeed = 0.01f + Random.Range(_range * 0.2f, _range * 0.4f);
            _range = 1.9f;
            _detail.rotateSpeed = 0.1f + Random.Range(_range * 0.2f, _range * 0.4f);
        }
        else if (distance <= 540f) {
            _random = Utils.RandomRange(1, 101);
            if (_random <= 5) {
                _detail.level = 1;
            }
            else if (_random <= 40) {
                _detail.level = 2;
            }
            else if (_random <= 90) {
                _detail.level = 3;
            }
            else {
                _detail.level = 4;
            }
            _detail.ringType = Random.Range(1, 11) <= 7 ? "Ring_Middle" : "Ring_Small";
            _range = 0.04f;
            _detail.moveSpeed = 0.01f + Random.Range(_range * 0.3f, _range * 0.5f);
            _range = 1.9f;
            // Both bounds are 1.9 × 0.5 = 0.95, so rotateSpeed comes out as 1.05 in this band.
            _detail.rotateSpeed = 0.1f + Random.Range(_range * 0.5f, _range * 0.5f);
        }
        else if (distance <= 680f) {
            _random = Utils.RandomRange(1, 101);
            if (_random <= 5) {
                _detail.level = 1;
            }
            else if (_random <= 40) {
                _detail.level = 2;
            }
            else if (_random <= 80) {
                _detail.level = 3;
            }
            else {
                _detail.level = 4;
            }
            _detail.ringType = Random.Range(1, 11) <= 7 ? "Ring_Middle" : "Ring_Small";
            _range = 0.04f;
            _detail.moveSpeed = 0.01f + Random.Range(_range * 0.3f, _range * 0.6f);
            _range = 1.9f;
            _detail.rotateSpeed = 0.1f + Random.Range(_range * 0.5f, _range * 0.6f);
        }
        else {
            // Beyond 680, moveSpeed is 0.01 plus 0.012 to 0.028, and rotateSpeed is 0.1 plus 0.95
            // to 1.33.
            _random = Utils.RandomRange(1, 101);
            if (_random <= 5) {
                _detail.level = 1;
            }
            else if (_random <= 40) {
                _detail.level = 2;
            }
            else if (_random <= 80) {
                _detail.level = 3;
            }
            else {
                _detail.level = 4;
            }
            _detail.ringType = Random.Range(1, 11) <= 7 ? "Ring_Middle" : "Ring_Small";
            _range = 0.04f;
            _detail.moveSpeed = 0.01f + Random.Range(_range * 0.3f, _range * 0.7f);
            _range = 1.9f;
            _detail.rotateSpeed = 0.1f + Random.Range(_range * 0.5f, _range * 0.7f);
        }
        return _detail;
    }
    float distance {
        get {
            // Each read draws a fresh gap, 2 to 4 with the defaults.
            return Random.Range(m_DistanceRingsInUnlimit_Min, m_DistanceRingsInUnlimit_Max);
        }
    }
    /// <summary>
    /// 清除在环池中的环
    /// </summary>
    public void ClearStage() {
        // Each ring goes back to the pool, and the array is then dropped so LateUpdate and later
        // calls see null.
        if (m_Rings != null && m_Rings.Length > 0) {
            for (int i = 0; i < m_Rings.Length; i++) {
                m_Rings[i].PutInPool();
            }
        }
        m_Rings = null;
    }

    /// <summary>
    /// Revive: spends one rebirth, resets the perfect streak and counts another play. It places the
    /// player m_DistanceRingsInUnlimit_Max to the left of the front ring at its height; with the
    /// ring at (40, 1) and a max of 4, the player goes to (36, 1, 0). m_Rings must still hold rings
    /// from the lost round.
    /// </summary>
    public void ContinueGame() {
        GameManager.gameState = GameState.InGame;
        Debug.Log("继续游戏");
        m_StageLayer.SetActive(true);
        m_RebirthTimes--;//复活则可用次数减一
        m_UninterruptedPerfectNum = 0;
        m_PlayedTimes++;
        // Set directly, since the rings already exist and no Begin coroutine runs here.
        m_IsGameStart = true;
        isGameOver = false;
        timeScale = m_Data.timeScale;
        GameManager.PlayerManager.Init();
        GameManager.ParticleManager.Init();
        GameManager.ParticleManager.ShowFollowEffect(m_Data.isUnlimited);
        GameManager.CameraManager.Follow(true);
        Vector3 _tempRingPosition = m_Rings[0].transform.localPosition;
        GameManager.PlayerManager.player.localPosition = new Vector3(_tempRingPosition.x - m_DistanceRingsInUnlimit_Max, _tempRingPosition.y, 0);
    }

    void PassRing(Ring passedRing, PassRingState isPerfect) {
        m_TotalShootNum++;
        // Read before the ring is removed and killed, for the perfect effect below.
        Vector3 _position = passedRing.transform.localPosition;

        // 更新环
        int passedRingIndex = -1;
        // Rebuilds the array without the passed ring. Unlimited mode keeps the length and fills
        // the last slot with a new ring; level mode shrinks by one. For example, [A,B,C,D,E] after
        // passing A in unlimited mode becomes [B,C,D,E,new].
        int ringCount = m_Rings.Length;
        Ring[] newRingGroup;
        if (m_Data.isUnlimited) {
            newRingGroup = new Ring[ringCount];
        }
        else {
            newRingGroup = new Ring[ringCount - 1];
        }

        // The first loop copies the rings before the passed one; the second shifts the rest left
        // by one.
        for (int i = 0; i < ringCount; i++) {
            if (m_Rings[i] == passedRing) {
                passedRingIndex = i;
                break;
            }
            newRingGroup[i] = m_Rings[i];
        }
        for (int i = passedRingIndex + 1; i < ringCount; i++) {
            newRingGroup[i - 1] = m_Rings[i];
        }
        if (m_Data.isUnlimited) {
            newRingGroup[newRingGroup.Length - 1] = CreateRing();
        }
        m_Rings = newRingGroup;
        newRingGroup = null;
        // 消除被穿过的
        passedRing.Die();
        // 告诉下一个环准备接受碰撞了
        if (m_Rings.Length > 0) {
            // Only the new front ring is readied for collision.
            m_Rings[0].IsReady(true);
        }

        // A perfect pass grows the streak and total. allPerfect ends the level when the streak
        // reaches the condition's num; somePerfect ends it when the total does.
        if (isPerfect == PassRingState.perfect) {
            Debug.Log("完美！");
            GameManager.soundManager.BallComboSound();
            m_TotalPerfectNum++;
            m_UninterruptedPerfectNum++;
            if (GameManager.UIManager.ComboPanel != null)
                GameManager.UIManager.ComboPanel.ShowIt(m_UninterruptedPerfectNum);
            GameManager.SaveManager.unlockDataManager.CheckShootPerfectNum(m_UninterruptedPerfectNum);
            ShowPassRingEffect(_position);
            if (m_Data.condition.type == GameOverTyep.allPerfect) {
                if (m_UninterruptedPerfectNum >= m_Data.condition.num) {
                    CheckGameOver(DieState.FinishLevel);
                }
            }
            else if (m_Data.condition.type == GameOverTyep.somePerfect) {
                if (m_TotalPerfectNum >= m_Data.condition.num) {
                    CheckGameOver(DieState.FinishLevel);
                }
            }
        }
        // Runs after the perfect counters change, so scoring sees this pass in the streak: a third
        // perfect in a row adds 1 + 3 = 4.
        if (m_Data.isUnlimited) {
            AddScore();
            AddCoin();
            UpdateFollowEffect();
            GameManager.SaveManager.unlockDataManager.CheckShootNumInUnlimitedMode(isPerfect == PassRingState.perfect ? true : false);
        }
    }
    /// <summary>
    /// 碰到障碍了
    /// </summary>
    void TouchRing() {
        // A touch breaks the perfect streak; under allPerfect it also ends the round.
        Debug.Log("碰到障碍了！！！");
        GameManager.soundManager.BallBounceSound();
        m_UninterruptedPerfectNum = 0;
        if (m_Data.condition.type == GameOverTyep.allPerfect) {
            CheckGameOver(DieState.TouchRing);
        }
    }

    /// <summary>
    /// 接触到右侧的墙
    /// </summary>
    void TouchRightWall() {
        // if 是正常通过游戏 else  不满足所有的条件
        GameOverTyep _type = m_Data.condition.type;
        // Reaching the wall finishes a common level. Under the perfect-based conditions it means
        // the target was not met, and any other type does nothing.
        switch (_type) {
            case GameOverTyep.common:
                CheckGameOver(DieState.FinishLevel);
                break;
            case GameOverTyep.allPerfect:
            case GameOverTyep.somePerfect:
                CheckGameOver(DieState.UnFinishCondition);
                break;
        }
    }

    /// <summary>
    /// 用于处理关卡的游戏结束
    /// </summary>
    /// <param name="state"></param>
    void CheckGameOver(DieState state) {
        // The camera shakes for every outcome except FinishLevel. Failure states only show the die
        // effect here; GameOver is started by the FinishLevel case and by TouchLand.
        if (state != DieState.FinishLevel) {
            GameManager.CameraManager.Shake(true, true);
        }
        // Set before the switch, so PlayerManager is flagged and the dead-line check stops at
        // once.
        isGameOver = true;
        switch (state) {
            case DieState.TouchWall:
                Debug.Log("结束原因：碰触到墙壁" + state);
                ShowDieEffect();
                break;
            case DieState.PassBottomToTop:
                Debug.Log("结束原因：从环的下端穿过到上端" + state);
                ShowDieEffect();
                break;
            case DieState.TouchLeftWall:
                Debug.Log("结束原因：没有消除的环接触到了墙壁左侧" + state);
                ShowDieEffect();
                break;
            case DieState.TouchEndWall:
                Debug.Log("结束原因：玩家接触到了右侧结束墙壁" + state);
                ShowDieEffect();
                break;
            case DieState.TouchRing:
                Debug.Log("结束原因：玩家接触到了障碍物" + state);
                ShowDieEffect();
                break;
            case DieState.UnFinishCondition:
                // 通过了所有的环 但是不满足特殊条件
                Debug.Log("结束原因：没有达成结束条件" + state);
                ShowDieEffect();
                break;
            case DieState.FinishLevel:
                Debug.Log("结束原因：达成条件" + state);
                // Finish: stops camera follow, holds the player, and plays the jump and fireworks
                // over m_GameOverWaiTime, the same wait GameOver uses.
                GameManager.SaveManager.unlockDataManager.CheckCompleteChallenges();
                GameManager.UIManager.FinishLevel();
                GameManager.CameraManager.Follow(false);
                GameManager.PlayerManager.HoldPlayer(true);
                // 玩家轨迹
                PlayFinishLevelEffect();
                StartCoroutine(GameOver());
                break;
        }
    }

    /// <summary>
    /// 开始游戏前的转场动画
    /// </summary>
    /// <returns></returns>
    IEnumerator Begin() {
        // Unscaled wait, so the clamped timeScale does not stretch it.
        yield return new WaitForSecondsRealtime(0.2F);
        GameManager.PlayerManager.Init();
        GameManager.CameraManager.Follow(true);
        CreateStage();
    }
    /// <summary>
    /// 循环创建关卡中的Ring，在无尽模式中不同的圆环样式是随机的
    /// </summary>
    void CreateStage() {
        // Unlimited mode creates m_PutRingsInListInUnlimit random rings and readies only the
        // first. Level mode creates one ring per data entry and needs at least one entry, since
        // index 0 is readied.
        if (m_Data.isUnlimited) {
            // 无尽模式 自动寻找池子中的数据
            m_Rings = new Ring[m_PutRingsInListInUnlimit];
            for (int i = 0; i < m_PutRingsInListInUnlimit; i++) {
                m_Rings[i] = CreateRing();
                m_Rings[i].IsReady(i == 0 ? true : false);
            }
        }
        else {
            // 普通模式 根据数据每个环的样式
            int count = m_Data.rings.Length;
            m_Rings = new Ring[count];
            for (int i = 0; i < count; i++) {
                m_Rings[i] = CreateRing(m_Data.rings[i]);
            }
            // 说明 告诉第一个环准备接受碰撞了
            m_Rings[0].IsReady(true);
        }
        // Set last, once m_Rings is filled, so LateUpdate only checks real rings.
        m_IsGameStart = true;
    }

    /// <summary>
    /// 生成一个Ring，没有数据时为无尽模式随机生成
    /// </summary>
    /// <param name="data">
    /// 关卡模式中环的配置
    /// </param>
    Ring CreateRing(StageRingDetail data = null) {

        Vector3 _position = Vector3.zero;
        string _ringTpye = string.Empty;
        int _difficelt = 0;
        // Null data means an unlimited ring: type and level come from the difficulty at the
        // current x, and y stays 0.
        if (data == null) {
            DifficultDetail _detail = CheckProgressInUnlimitMode(m_CurrentRingPosition);
            _ringTpye = _detail.ringType;

            _position.x = m_CurrentRingPosition;
            _difficelt = _detail.level;
        }
        else {
            _ringTpye = data.ringSizeType;
        }

        // An empty type returns null without spawning anything.
        if (_ringTpye == string.Empty) {
            Debug.LogWarning("生成的类型并不正确");
            return null;
        }

        // The type string is the pool key, such as Ring_Small or Ring_Middle.
        Transform _tempRing = GameManager.pool.Spawn(_ringTpye);
        Ring _ring = _tempRing.GetComponent<Ring>();
        RingDirection _ringDirection = _tempRing.GetComponent<RingDirection>();


        // "关卡模式中" 配置 class Ring
        if (data != null) {
            // Movement extents are applied only when both are at least 2; otherwise the
            // RingDirection keeps its own values.
            if (data.moveLength >= 2f && data.moveHeight >= 2f) {
                _ringDirection.moveHeight = data.moveHeight;
                _ringDirection.moveLength = data.moveLength;
            }
            Debug.Log("生成一个");

            _ring.moveHorizontalSpeed = data.moveHorizontalSpeed;
            _ring.moveVerticalSpeed = data.moveVerticalSpeed;
            _ring.rotateSpeed = data.rotateSpeed;
            _ring.moveAction_stay = data.isStay;
            _ring.moveAction_vertical = data.isMoveVertical;
            _ring.moveAction_horizontal = data.isMoveHorizontal;
            _ring.moveAction_rotate = data.isRotate;
            _ring.IsReady(data.isPrepare);
            _ring.transform.localRotation = Quaternion.Euler(0, 0, data.rotation);

            _position = data.position;
        }
        // 统一位置 (Vector3 - Vector2 = Vector3
        _ring.transform.localPosition = _position + Vector3.zero;
        // Unlimited mode advances the next x by the spawned ring's width plus a random gap; at
        // 4.5, with width 1 and gap 3, the next ring goes at 8.5.
        if (data == null)                 // 说明是无尽模式的随机
        {
            m_CurrentRingPosition += _ring.width + distance;
            _ring.Init(true);
            _ring.ChangeRingSkin(GameManager.SaveManager.ringSkin);
            // 环的运动形式 所在的关卡代表的难度
            _ring.ChangeDifficult(_difficelt);
        }
        else                // 说明是关卡模式
        {
            _ring.Init(false);
            _ring.ChangeRingSkin(GameManager.SaveManager.ringSkin);
        }
        return _ring;
    }

    /// <summary>
    /// Landing skips CheckGameOver and goes straight to the camera stop and the delayed GameOver.
    /// </summary>
    void TouchLand() {
        GameManager.CameraManager.Follow(false);
        StartCoroutine(GameOver());
        // 游戏失败
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    IEnumerator GameOver() {
        // The real-time wait lets the effects play regardless of Time.timeScale.
        yield return new WaitForSecondsRealtime(m_GameOverWaiTime);
        GameManager.PlayerManager.HoldPlayer(true);
        if (m_Data.isUnlimited)
        {
            Debug.Log("无尽模式 弹出游戏结算页面");
            GameManager.SaveManager.ChangeScoreLast(m_CurrentScore);
            GameManager.SaveManager.ChangeScoreTop(m_CurrentScore);
            GameManager.UIManager.UpdateScore(m_CurrentScore);
            GameManager.SaveManager.unlockDataManager.CheckScores(m_CurrentScore);
            GameManager.SaveManager.unlockDataManager.CheckShootNumInUnlimitedModePerround(m_TotalShootNum, m_TotalPerfectNum);
            GameManager.SaveManager.unlockDataManager.CheckPlayUnlimitedTimes(m_Data.isUnlimited);

            // m_RebirthTimes starts at 1 in StartGame and ContinueGame decrements it, so one
            // revive is offered per round.
            if (m_RebirthTimes > 0) {
                GameManager.UIManager.ShowRevivePanel(m_CurrentScore, GameManager.SaveManager.scoreTop);
            }
            else {
                m_StageLayer.SetActive(false);
                GameManager.UIManager.ChangeToFailPanel(m_CurrentScore, GameManager.SaveManager.scoreTop);
            }

        }
        else {
            // Level mode reports the real seconds elapsed since StartGame as the playTime
            // checkpoint.
            MobileManager.CheckPoint("playTime", string.Empty, string.Empty, (Time.realtimeSinceStartup - GameTime).ToString());
            m_StageLayer.SetActive(false);
            Debug.Log("回到关卡界面");
            GameManager.UIManager.ReturnToLevel();
        }
    }


    #endregion

    #region 粒子效果显示
    /// <summary>
    /// 显示角色消失
    /// </summary>
    private void ShowDieEffect() {
        GameManager.ParticleManager.ShowDieEffect(GameManager.PlayerManager.player.position);
    }


    /// <summary>
    /// 播穿过一个圆环的完美效果
    /// </summary>
    /// <param name="position"></param>
    private void ShowPassRingEffect(Vector3 position) {
        GameManager.ParticleManager.ShowPassRingGoodEffect(m_UninterruptedPerfectNum, position, m_Data.isUnlimited);
    }
    /// <summary>
    /// 通过所有的圆环后               落地游戏结束！
    /// </summary>
    private void PlayFinishLevelEffect() {
        Debug.Log("正常关卡模式，进入关卡结算动画");
        // The player jumps 10 units right, 5 times with height 0.4, over m_GameOverWaiTime;
        // SetUpdate(true) makes the DOTween tween ignore Time.timeScale.
        Vector3 endPosition = m_PlayerTransform.position + Vector3.right * 10f;
        m_PlayerTransform.DOJump(endPosition, 0.4f, 5, m_GameOverWaiTime).SetUpdate(true);
        StartCoroutine(ShowFirworks(4));
    }
    private IEnumerator ShowFirworks(int totalNum) {
        // The wait is split into totalNum + 1 slots: 2.5 / 5 = 0.5 s, so four fireworks at camera
        // x fire 0.5 s apart and end before GameOver resumes.
        float _showTime = m_GameOverWaiTime / (totalNum + 1);
        while (totalNum > 0) {
            GameManager.ParticleManager.ShowFirework(new Vector3(GameManager.CameraManager.camera2D.transform.position.x, 0, 0));
            totalNum -= 1;
            yield return new WaitForSecondsRealtime(_showTime);
        }
    }
    private void ShowFollowEffect() {
        GameManager.ParticleManager.ShowFollowEffect(m_Data.isUnlimited);
    }
    private void UpdateFollowEffect() {
        if (m_Data.isUnlimited == false) {
            return;
        }
        // The trail effect is updated with the total number of rings passed.
        GameManager.ParticleManager.UpdateFollowEffcet(m_TotalShootNum);
    }
    #endregion

    private void UpdateDecorate() {
        ShowFollowEffect();
    }

    #region  各种数据变更

    void AddScore() {
        if (m_Data.isUnlimited == false) {
            return;
        }
        // Each pass scores 1 plus the current streak.
        m_CurrentScore += (1 + m_UninterruptedPerfectNum);
        GameManager.UIManager.InGamePanel.Score = m_CurrentScore;
    }

    void AddCoin() {
        if (m_Data.isUnlimited == false) {
            return;
        }
        // One gold per pass while the streak is at least 1; the streak is reset by TouchRing and
        // ContinueGame, not by a non-perfect pass.
        if (m_UninterruptedPerfectNum >= 1) {
            m_CoinCount++;
            Debug.Log("TODO://加金币");
            GameManager.SaveManager.ChangeGold(1);
            GameManager.UIManager.InGamePanel.Coin = GameManager.SaveManager.gold;
        }
    }


    #endregion

    /// <summary>
    /// 游戏难度配置
    /// </summary>
    private struct DifficultDetail {
        // 星星对应的数值
        public int level;

        // 出现的环的类型
        public string ringType;
        // 速度
        public float moveSpeed;
        /// <summary>
        /// CheckProgressInUnlimitMode fills all four fields; CreateRing reads level, passed to
        /// ChangeDifficult, and ringType, used as the pool key.
        /// </summary>
        public float rotateSpeed;
    }

}
