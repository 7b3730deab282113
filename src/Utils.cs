/*
 * Gathers game-wide constants, such as separators, prefab and tag names, tuning ranges, counts and
 * particle settings, together with a few static helpers. RandomRange draws from one lazily created
 * generator seeded through GetTimeBetweenTime, which measures the time elapsed since a given date.
 * The remaining helpers join values into text and vibrate the device.
 */
using GooglePlayGames.BasicApi;

using System;

using UnityEngine;

/// <summary>
/// 注意：
/// 0.注意包含：活动中的任务类型
/// 1.注意包含：常用类型，LevelChange里。
/// 2.注意包含：游戏中的文字显示，Utils里。
/// </summary>
public class Utils
{
    #region 常用数据类型符号
    /// <summary>
    /// Being const, these values are copied into each calling assembly at build time, so changing
    /// one needs those callers rebuilt.
    /// </summary>
    public const char Char_First = ',';
    public const char Char_Second = '|';
    public const char Char_Third = '~';
    #endregion

    #region Prefab
    public const string Ring_Prefab_Small = "Ring_Small";
    public const string Ring_Prefab_Middle = "Ring_Middle";
    public const string Ring_Prefab_Big = "Ring_Big";
    #endregion

    #region Tag
    public const string Tag_Wall_Top = "Wall_Top";
    public const string Tag_Wall_Bottom = "Wall_Bottom";
    public const string Tag_Wall_Left = "Wall_Left";
    public const string Tag_Wall_Right = "Wall_Right";
    public const string Tag_PlayerTigger_Top = "PlayerTigger_Top";
    public const string Tag_PlayerTigger_Middle = "PlayerTigger_Middle";
    public const string Tag_PlayerTigger_Bottom = "PlayerTigger_Bottom";
    public const string Tag_Ring_Collider = "Ring_Collider";
    public const string Tag_RingTrigger_Top = "RingTrigger_Top";
    public const string Tag_RingTrigger_Bottom = "RingTrigger_Bottom";
    #endregion

    #region 数值设置
    /// <summary>
    /// 游戏时间0.8倍速到2倍速
    /// </summary>
    public const float Value_TimeScale_Min = 0.8f;
    public const float Value_TimeScale_Max  =2f;
    /// <summary>
    /// 游戏墙间距最小值到最大值
    /// </summary>
    public const float Value_WallPosition_Min = 0.1f;
    public const float Value_WallPosition_Max = 25f;
    /// <summary>
    /// Min and Max pairs here describe ranges; nothing in this class checks them, so each caller
    /// picks or clamps within them.
    /// </summary>
    public const float Value_GravityScale_Min = 0.3f;
    public const float Value_GravityScale_Max = 1.5f;
    /// <summary>
    /// 复活赛道的次数
    /// </summary>
    public const int Value_RebirthTimes = 1;
    /// <summary>
    /// Avatar的深度
    /// </summary>
    public const float Value_Depth_Avatar = 0;
    /// <summary>
    /// 跳跃纵向，4-15
    /// </summary>
    public const float Value_JumpForce_VertialMin = 4f;
    public const float Value_JumpForce_VertialMax = 15f;
    /// <summary>
    /// 跳跃横向，1.2-5
    /// </summary>
    public const float Value_JumpForce_HorizontalMin = 1.2f;
    public const float Value_JumpForce_HorizontalMax = 5f;
    /// <summary>
    /// 每次游戏小鸟的晃动时间
    /// </summary>
    public const float Value_Avatar_WaitForStart = 0.8f;
    /// <summary>
    /// Ring数值
    /// </summary>
    public const int Value_Ring_RotationMin = 45;
    public const int Value_Ring_RotationMax_Small = 40;
    public const int Value_Ring_RotationMax_Middle = 60;
    public const int Value_Ring_RotationMax_Big = 90;
    public const float Value_Ring_RotateSpeed_Min = 0.1f;
    public const float Value_Ring_RotateSpeed_Max = 2f;

    public const float Value_Ring_MoveSpeed_Min = 0.01f;
    public const float Value_Ring_MoveSpeed_Max = 0.05f;
    public const float Value_Ring_MoveVertical_Max = 1f;
    public const float Value_Ring_MoveHorizontal_Max = 1f;

    public const float Value_Ring_Position_Offset_Small = 3f;
    public const float Value_Ring_Position_Offset_Middle = 2.5f;
    public const float Value_Ring_Position_Offset_Big = 2f;
    /// <summary>
    /// Ring的深度设置
    /// </summary>
    public const float Value_Depth_RingView_Back = 2;
    public const float Value_Depth_RingView_Front = -2;
    /// <summary>
    /// 关卡总数
    /// </summary>
    public const int Value_Levels = 50;
    /// <summary>
    /// 皮肤数量
    /// </summary>
    public const int Value_Ball_Skin_Num = 30;
    public const int Value_Ring_Skin_Num = 14;
    public const int Value_Particle_Skin_Num = 36;//实际数量+1
    /// <summary>
    /// Pass CommonRing时，基础大小
    /// </summary>
    public const float Value_Particle_CommonPassRing_CoreSize = 0.5f;
    /// <summary>
    /// 粒子的最大大小
    /// </summary>
    public const float Value_Particle_MaxSize = 1.3f;
    /// <summary>
    /// 某些粒子与Ring的比例
    /// </summary>
    public const float Value_Particle_PerScaleSize = 0.2f;
    /// <summary>
    /// 跟随粒子比例
    /// </summary>
    public const float Value_Particle_FollowScaleSize = 0.4f;
    /// <summary>
    /// 跟随粒子前比例
    /// </summary>
    public const float Value_Particle_FollowPreScaleSize = 0.05f;
    /// <summary>
    /// 不发射爆炸粒子或跟随粒子的样式，都是普通样式
    /// </summary>
    public const int Value_Particle_CommonStyle = 3;
    /// <summary>
    /// 跟随粒子
    /// </summary>
    public const string Particle_Follow = "Follow_";
    /// <summary>
    /// 爆炸粒子
    /// </summary>
    public const string Particle_Bomb = "Bomb_";
    /// <summary>
    /// 粒子分隔符
    /// </summary>
    public const string Particle_Split = "_";
    /// <summary>
    /// revive减少速度
    /// </summary>
    public const float Value_Revive_TimeDown = 0.005f;
    /// <summary>
    /// revive的桶动画时长
    /// </summary>
    public const float Value_Revive_AnimationTime = 1;
    /// <summary>
    /// Google地址,去广告
    /// </summary>
    public const string Value_NoAdsID = "com.evvotix.flappydunk_noads";
    /// <summary>
    /// 每天奖励的金币数量
    /// </summary>
    public const int Value_EveryDay = 25;
    /// <summary>
    /// 商店视频奖励金币数量
    /// </summary>
    public const int Value_ShopVideoCoin = 25;
    #endregion

    #region 随机数 
    /// <summary>
    /// One generator is created on the first RandomRange call and shared by every later call.
    /// </summary>
    private static System.Random m_Random = null;
    public static int RandomRange(int min, int max)
    {
        if (m_Random == null)
        {
            // The seed is the whole seconds elapsed since a fixed date, so runs started in
            // different seconds get different sequences.
            int seed = (int)Utils.GetTimeBetweenTime(2017, 9, 4).TotalSeconds;
            m_Random = new System.Random(seed);
        }
        // max is exclusive, so RandomRange(0, 3) gives 0, 1 or 2; a min above max throws
        // ArgumentOutOfRangeException.
        return m_Random.Next(min, max);
    }
    #endregion

    #region 获取两个时间相差的秒
    /// <summary>
    /// 返回两个日期相差的时长
    /// </summary>
    public static TimeSpan GetTimeBetweenTime(int year,int month,int day)
    {
        // The target has no time part, so it stands for midnight at the start of that day.
        DateTime targetTime = new DateTime(year, month, day);
        TimeZone zoon = TimeZone.CurrentTimeZone;
        DateTime currentTime = DateTime.Now;
        TimeSpan timespan1 = zoon.GetUtcOffset(currentTime);

        TimeSpan timespan = currentTime - targetTime;
        // Subtracting the local UTC offset shifts the result as if now were taken in UTC; at an
        // offset of +8 h, the span is 8 hours shorter than the plain local difference.
        timespan -= timespan1;

        return timespan;
    }
    #endregion

    #region 数组转换成string
    /// <summary>
    /// Joins the elements' ToString results with ", ": (1, "a") gives "1, a", an empty call gives
    /// an empty string, and a null element throws.
    /// </summary>
    public static string ToString(params object[] content)
    {
        string str = string.Empty;
        for(int i=0;i<content.Length;i++)
        {
            str += content[i].ToString() + (i < content.Length - 1 ? ", " : string.Empty);
        }
        return str;
    }
    #endregion

    #region 游戏中文字显示
    /// <summary>
    /// Rate强调词汇
    /// </summary>
    public static string[] RateWords = new string[]
    {
     "Good","Great","Amazing","Excellent","Well Done","Awesome","Fantastic","Unreal","Epic","Perfect"
    };
    #endregion

    #region 是否开启深度
    /// <summary>
    /// Unlike the constants, this field is static and writable, so it can be changed at runtime.
    /// </summary>
    public static bool Value_IsOpenDepth = true;
    #endregion

    #region 震动
    public static void ShakePhone()
    {
        Handheld.Vibrate();
    }
    #endregion
}
