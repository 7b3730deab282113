using System;
using UnityEngine;

#region Serializable Class
public enum GameOverTyep
{
    common,
    allPerfect,
    somePerfect,
    unlimited
}

public enum UnlockType
{
    get_scores,
    get_specify_scores,
    shoot_perfect_total,
    shoot_perfect_X2,
    shoot_perfect_X3,
    shoot_perfect_X4,
    play_unlimitedMode_times,
    unlimitedMode_shootNum,
    unlimitedMode_shootPerfectNum,
    unlimitedMode_perround_shootNum,
    unlimitedMode_perround_perfect_shootNum,
    finish_challenges,
    use_life,
    watch_video,
    unlock_skinNum,
    use_Skin,
    loginDays,
    total_loginDays
}

[Serializable]
public class GameOverCondition
{
    /// <summary>
    /// 通关失败类型
    /// </summary>
    public GameOverTyep type;
    /// <summary>
    /// 判定的上限
    /// </summary>
    public int num;
}


/// <summary>
/// One ring as captured by LevelMakerManager.ChekData; ringSizeType holds "Ring_Small",
/// "Ring_Middle" or "Ring_Big", and position is local to the container.
/// </summary>
[Serializable]
public class StageRingDetail
{
    /// <summary>
    /// 判定项的大小类型
    /// </summary>
    public string ringSizeType;
    /// <summary>
    /// 所在位置
    /// </summary>
    public Vector3 position;
    /// <summary>
    /// 默认旋转角度
    /// </summary>
    public float rotation;
    /// <summary>
    /// 上下移动距离
    /// </summary>
    public float moveHeight;
    /// <summary>
    /// 左右移动距离
    /// </summary>
    public float moveLength;
    /// <summary>
    /// 判定项是否静止
    /// </summary>
    public bool isStay;
    /// <summary>
    /// 是否上下移动
    /// </summary>
    public bool isMoveVertical;
    /// <summary>
    /// 是否左右移动
    /// </summary>
    public bool isMoveHorizontal;
    /// <summary>
    /// 是否旋转
    /// </summary>
    public bool isRotate;
    /// <summary>
    /// 旋转速度
    /// </summary>
    public float rotateSpeed;
    /// <summary>
    /// 上下移动速度
    /// </summary>
    public float moveVerticalSpeed;
    /// <summary>
    /// 左右移动速度
    /// </summary>
    public float moveHorizontalSpeed;
    /// <summary>
    /// 是否需要等待激活才能进入游戏冻结之中
    /// </summary>
    public bool isPrepare;
}

/// <summary>
/// isUnlimited reads condition.type, so condition must be set before it is used.
/// </summary>
[Serializable]
public class StageDataDetail : ScriptableObject
{
    /// <summary>
    /// 达到目标要求
    /// </summary>
    public GameOverCondition condition;
    /// <summary>
    /// 结束的位置(通过条件)
    /// </summary>
    public float endLine;
    /// <summary>
    /// 高墙的位置
    /// </summary>
    public float topWallPosition;
    /// <summary>
    /// 矮墙的位置
    /// </summary>
    public float landWallPosition;
    /// <summary>
    /// 墙壁的高度
    /// </summary>
    public float wallHeight;
    /// <summary>
    /// 是否无限模式
    /// </summary>
    public bool isUnlimited { get { return condition.type == GameOverTyep.unlimited; } }
    /// <summary>
    /// 每个环的路线细腻
    /// </summary>
    public StageRingDetail[] rings;
    /// <summary>
    /// 球的降落速度
    /// </summary>
    public float timeScale = 0.8f;
    /// <summary>
    /// 弹射20m的两个时间
    /// </summary>
    public Vector2 forceTimes = new Vector2(6, 2.4f);
    /// <summary>
    /// 重力系数
    /// </summary>
    public float gravityScale = 0.3f;
}


/// <summary>
/// One achievement target: type picks the row, progress picks the tier (0 to 9), and num is the
/// count needed.
/// </summary>
[Serializable]
public class UnlockDataDetail
{
    /// <summary>
    /// 描述
    /// </summary>
    public string description;

    /// <summary>
    /// 类型 -- 化成索引
    /// </summary>
    public UnlockType type;

    /// <summary>
    /// 大条件索引
    /// </summary>
    public int progress;

    /// <summary>
    /// 需要的前置条件
    /// </summary>
    public int num;

    /// <summary>
    /// The id is the enum name, so renaming an UnlockType value changes it.
    /// </summary>
    public string id { get { return type.ToString(); } }
}

/// <summary>
/// Loaded by UnlockDataManager from Resources at "Data/UnlockData".
/// </summary>
[Serializable]
public class UnlockData : ScriptableObject
{
    public UnlockDataDetail[] data;
}


#endregion
