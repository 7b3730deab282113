/*
 * Tracks achievement progress as two grids indexed by UnlockType row and progress column.
 * m_DataList holds the target numbers loaded from the UnlockData asset, and m_SaveList holds the
 * player's current values, which are saved in ObscuredPrefs. OnAwake must run first: it sizes the
 * rows, builds the targets and then loads saved progress. The Check methods turn game events into
 * ChangeData calls, which update each column of one row by a rule chosen from the type and save
 * only when a cell changed. HasAchieve, isLock and AchievementPercent compare a saved value
 * against its target.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class UnlockDataManager : IManager
{
    /// <summary>
    /// The target for each cell; -1 marks a cell with no configured target.
    /// </summary>
    ObscuredInt[,] m_DataList;
    /// <summary>
    /// Current progress for each cell, starting at 0.
    /// </summary>
    ObscuredInt[,] m_SaveList;
    UnlockData m_Data = null;

    readonly string m_Save_ID = "UnlockData_Save_ID";
    /// <summary>
    /// The number of progress columns per type.
    /// </summary>
    readonly int m_Level = 10;
    /// <summary>
    /// The row count, capped in OnAwake at the number of UnlockType values (18), so each type's int
    /// value indexes a row.
    /// </summary>
    int m_Chapter = 18;

    public void OnAwake()
    {
        int count = Enum.GetNames(typeof(UnlockType)).Length;
        m_Chapter = m_Chapter >= count ? count : m_Chapter;

        // FixData must run before LoadData, because LoadData writes into the arrays that FixData
        // allocates.
        m_Data = Resources.Load<UnlockData>("Data/UnlockData");
        FixData();
        LoadData();
        Debug.Log("数据：" + ObscuredPrefs.GetString(m_Save_ID, string.Empty));
    }

    /// <summary>
    /// 构造矩阵
    /// </summary>
    void FixData()
    {
        m_SaveList = new ObscuredInt[m_Chapter, m_Level];
        m_DataList = new ObscuredInt[m_Chapter, m_Level];
        for (int chapter = 0; chapter < m_Chapter; chapter++)
        {
            for (int level = 0; level < m_Level; level++)
            {
                m_SaveList[chapter, level] = 0;
                m_DataList[chapter, level] = -1;
            }
        }

        // Each asset entry sets one target: its type picks the row and its progress picks the
        // column, so progress must be 0 to 9. A later duplicate overwrites an earlier one.
        for (int i = 0; i < m_Data.data.Length; i++)
        {
            UnlockDataDetail item = m_Data.data[i];
            int chapter = (int)item.type;
            int level = item.progress;
            m_DataList[chapter, level] = item.num;
        }

    }

    void LoadData()
    {
        string info = ObscuredPrefs.GetString(m_Save_ID, string.Empty);
        if (info != string.Empty)
        {
            // Rows are split on ',' and columns on '|', the layout SaveData writes. The saved text
            // must not hold more rows or columns than the grid, and every piece must parse as an
            // int.
            string[] items = info.Split(',');
            for (int chapter = 0; chapter < items.Length; chapter++)
            {
                string[] level = items[chapter].Split('|');
                for (int index = 0; index < level.Length; index++)
                {
                    m_SaveList[chapter, index] = int.Parse(level[index]);
                }
            }
        }
    }

    void SaveData()
    {
        // Every cell is written: ten values such as "0|0|...|0" per row, with the 18 rows joined
        // by ','.
        string info = string.Empty;
        for (int chapter = 0; chapter < m_Chapter; chapter++)
        {
            for (int level = 0; level < m_Level; level++)
            {
                info += string.Empty;
                info += m_SaveList[chapter, level];
                if (level < m_Level - 1)
                    info += '|';
            }
            if (chapter < m_Chapter - 1)
                info += ',';
        }
        ObscuredPrefs.SetString(m_Save_ID, info);
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// 获取需要的数值
    /// </summary>
    /// <param name="chapter"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public ObscuredInt GetNeedNum(int chapter, int level)
    {
        // Returns the raw target, which is -1 when unset; the indices are not checked.
        return m_DataList[chapter, level];
    }
    /// <summary>
    /// 获取当前数值
    /// </summary>
    /// <param name="chapter"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public ObscuredInt GetNum(int chapter, int level)
    {
        return m_SaveList[chapter, level];
    }

    /// <summary>
    /// 更改
    /// </summary>
    /// <param name="type"></param>
    public void ChangeData(UnlockType type, int value = 0)
    {
        bool isSetNew = false;
        int chapter = (int)type;
        switch (type)
        {
            case UnlockType.get_specify_scores:
                // This is the exact-match rule: with targets 100 and 200, a score of 200 records
                // 200 only in column 1, and a score of 150 changes nothing.
                for (int level = 0; level < m_Level; level++)
                {
                    if (m_DataList[chapter, level] == value)
                    {
                        if (m_SaveList[chapter, level] != value)
                        {
                            m_SaveList[chapter, level] = value;
                            isSetNew = true;
                        }
                    }
                }
                break;
            case UnlockType.get_scores:
            case UnlockType.loginDays:
            case UnlockType.unlimitedMode_perround_shootNum:
            case UnlockType.unlimitedMode_perround_perfect_shootNum:
                // This is the best-value rule: a cell still below its target takes a larger value.
                // For example, saved 50 with target 300 and value 120 becomes 120, and a value of
                // 500 would be stored as is, above the target. Cells with target -1 never qualify,
                // because 0 is not below -1.
                for (int level = 0; level < m_Level; level++)
                {
                    if (m_SaveList[chapter, level] < value && m_SaveList[chapter, level] < m_DataList[chapter, level])
                    {
                        m_SaveList[chapter, level] = value;
                        isSetNew = true;
                    }
                }
                break;
            case UnlockType.finish_challenges:
                // This is the count rule: each column still under its target gains one per call.
                for (int level = 0; level < m_Level; level++)
                {
                    if (m_SaveList[chapter, level] < m_DataList[chapter, level])
                    {
                        m_SaveList[chapter, level]++;
                        isSetNew = true;
                    }
                }
                break;
            case UnlockType.shoot_perfect_X4:
            case UnlockType.shoot_perfect_X3:
            case UnlockType.shoot_perfect_X2:
            case UnlockType.shoot_perfect_total:
            case UnlockType.play_unlimitedMode_times:
            case UnlockType.watch_video:
            case UnlockType.unlock_skinNum:
            case UnlockType.use_life:
            case UnlockType.total_loginDays:
            case UnlockType.unlimitedMode_shootNum:
            case UnlockType.unlimitedMode_shootPerfectNum:
            case UnlockType.use_Skin:
                for (int level = 0; level < m_Level; level++)
                {
                    if (m_SaveList[chapter, level] < m_DataList[chapter, level])
                    {
                        // With value 5 on saved 8 and target 10, the sum 13 is capped to 10; a
                        // value of zero or less adds one instead.
                        if (value > 0)
                        {
                            m_SaveList[chapter, level] += value;
                            m_SaveList[chapter, level] = m_SaveList[chapter, level] > m_DataList[chapter, level] ? m_DataList[chapter, level] : m_SaveList[chapter, level];
                        }
                        else
                        {
                            m_SaveList[chapter, level]++;
                        }


                        isSetNew = true;
                    }
                }
                break;
        }

        // The prefs are rewritten only when some cell changed.
        if (isSetNew)
            SaveData();
    }

    /// <summary>
    /// 是否已经完成该成就
    /// </summary>
    /// <param name="type"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public bool HasAchieve(UnlockType type, int level)
    {
        // Columns past the grid count as achieved, and a cell without a target never does.
        if (level >= m_Level)
            return true;
        int chapter = (int)type;
        if (m_DataList[chapter, level] < 0)
            return false;
        return m_DataList[chapter, level] <= m_SaveList[chapter, level];
    }

    /// <summary>
    /// 其实就是获取m_SaveList中的值
    /// </summary>
    /// <param name="type"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public int GetSaveList(UnlockType type, int level)
    {
        int chapter = (int)type;
        return m_SaveList[chapter, level];
    }
    /// <summary>
    /// 其实是1获取m_DataList中的值
    /// </summary>
    /// <param name="type"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public int GetDataList(UnlockType type, int level)
    {
        int chapter = (int)type;
        return m_DataList[chapter, level];
    }

    /// <summary>
    /// 判断该条件是否解锁
    /// </summary>
    /// <param name="type"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public bool isLock(UnlockType type, int level)
    {
        int chapter = (int)type;
        // Returns true once the saved value reaches the target; cells with target -1 also return
        // true, since 0 ≥ -1.
        if (m_SaveList[chapter, level] >= m_DataList[chapter, level])
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 成就进度
    /// </summary>
    /// <param name="type"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public int AchievementPercent(UnlockType type, int level)
    {
        int chapter = (int)type;
        // This uses integer division, so the result is 0 until the saved value reaches the target,
        // then 1. For example, 5/10 gives 0, 10/10 gives 1, and 25/10 is clamped from 2 to 1.
        int percent = m_SaveList[chapter, level] / m_DataList[chapter, level];
        if (percent >= 1)
        {
            percent = 1;
        }
        else if (percent <= 0)
        {
            percent = 0;
        }
        return percent;
    }

    public void OnStart()
    {
    }

    #region 外部调用接口

    /// <summary>
    /// 检查 --- 无限模式玩的次数
    /// </summary>
    /// <param name="isUnlimited"></param>
    public void CheckPlayUnlimitedTimes(bool isUnlimited)
    {
        if (!isUnlimited)
            return;
        // Each unlimited-mode game counts as one play; other modes are ignored.
        ChangeData(UnlockType.play_unlimitedMode_times);
    }

    /// <summary>
    /// 检查 --- 分数达到多少
    /// </summary>
    /// <param name="scores"></param>
    public void CheckScores(int scores)
    {
        // The score feeds both the best-score row and the exact-score row.
        ChangeData(UnlockType.get_scores, scores);
        ChangeData(UnlockType.get_specify_scores, scores);
    }

    /// <summary>
    /// 检查 --- 在无限模式中超听次数
    /// </summary>
    /// <param name="isPerfect"></param>
    public void CheckShootNumInUnlimitedMode(bool isPerfect)
    {
        ChangeData(UnlockType.unlimitedMode_shootNum);
        if (isPerfect)
            ChangeData(UnlockType.unlimitedMode_shootPerfectNum);
    }

    /// <summary>
    /// 检查 --- 一局无限模式中超听次数
    /// </summary>
    /// <param name="commonShoot">普通射击数</param>
    /// <param name="perfectShoot">完美射击数</param>
    public void CheckShootNumInUnlimitedModePerround(int commonShoot, int perfectShoot)
    {
        // Per-round counts use the best-value rule, so only a round that beats the stored value
        // moves progress.
        ChangeData(UnlockType.unlimitedMode_perround_shootNum, commonShoot);
        ChangeData(UnlockType.unlimitedMode_perround_perfect_shootNum, perfectShoot);
    }

    /// <summary>
    /// 检查 ---  使用生命的时候
    /// </summary>
    public void CheckUseLifeTimes()
    {
        ChangeData(UnlockType.use_life);
    }

    /// <summary>
    /// 检查 --- 总计射击完美球次数
    /// </summary>
    /// <param name="UninterruptedTimes"></param>
    public void CheckShootPerfectNum(int UninterruptedTimes)
    {
        // Every perfect shot adds one to the total. Row 3, which is shoot_perfect_X2 by enum
        // order, gets one more only when the streak exceeds the saved value in its first column.
        ChangeData(UnlockType.shoot_perfect_total);

        if (UninterruptedTimes > m_SaveList[3, 0])
            ChangeData(UnlockType.shoot_perfect_X2);
    }

    /// <summary>
    /// 检查 --- 完成挑战次数
    /// </summary>
    public void CheckCompleteChallenges()
    {
        ChangeData(UnlockType.finish_challenges);
    }

    /// <summary>
    /// 检查 --- 总计登录多少天
    /// </summary>
    public void CheckTotalLoginTimes()
    {
        // Each call adds one day toward the total-days targets.
        ChangeData(UnlockType.total_loginDays);
    }

    /// <summary>
    /// 检查 --- 连续登陆天数
    /// </summary>
    /// <param name="days"></param>
    public void CheckUninterruptedLoginDays(int days)
    {
        // Consecutive days use the best-value rule, so a shorter streak never lowers progress.
        ChangeData(UnlockType.loginDays, days);
    }

    /// <summary>
    /// 检查 --- 使用皮肤数量
    /// </summary>
    public void CheckUseSkinCount()
    {
        ChangeData(UnlockType.use_Skin);
    }

    /// <summary>
    /// 检查 --- 解锁皮肤数量
    /// </summary>
    public void CheckUnlockSkinCount()
    {
        ChangeData(UnlockType.unlock_skinNum);
    }

    /// <summary>
    /// 检查 --- 观看视频的次数
    /// </summary>
    public void CheckLookVideoCount()
    {
        ChangeData(UnlockType.watch_video);
    }
    #endregion
}
