/*
 * Keeps the player's skin states and per-level play records in fixed-size arrays and saves each
 * set to ObscuredPrefs as one delimited string. OnAwake loads both sets. The skin methods go
 * through GetSkin, which finds or creates an entry by id, and every setter saves only when a flag
 * actually changes. Within an entry, fields are joined by '|', and entries are joined by ','.
 * Level records are created by AddLevelPlayTimes or FinishLevel, while the level query methods
 * only read and return defaults for unknown ids.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// One skin's state; the three flags are stored as "1" or "0".
/// </summary>
public class WearItemDetail
{
    public int id;
    public bool isBought;
    public bool isUnlock;
    public bool isCheck;
}

/// <summary>
/// The play record for one level id: how many times it was played and whether it was finished.
/// </summary>
public class LevelInShopDetail
{
    public int id;
    public int playTimes;
    public bool isFinish;
}

public class ShopDataManager : IManager
{
    /// <summary>
    /// Holds up to 50 level records; null slots are free.
    /// </summary>
    LevelInShopDetail[] m_LevelPlayTimes = null;
    /// <summary>
    /// Holds up to 80 skin records; null slots are free.
    /// </summary>
    WearItemDetail[] m_WearItems = null;
    /// <summary>
    /// ObscuredPrefs keys for the two saved strings.
    /// </summary>
    readonly string m_ID_Skin = "Save_Shop_ID_Skin";
    readonly string m_ID_Level = "Save_Shop_ID_Level";

    /// <summary>
    /// Both arrays must be built here before any other method runs, since every method indexes
    /// them.
    /// </summary>
    public void OnAwake()
    {
        LoadSkinData();
        LoadLevelData();
    }

    public void OnStart()
    {
    }

    #region 存储皮肤数据集有关操作

    /// <summary>
    /// 加载皮肤数据
    /// </summary>
    void LoadSkinData()
    {
        int MaxCount = 80;
        m_WearItems = new WearItemDetail[MaxCount];
        // Saved text such as "3|1|0|1,5|0|1|0" yields skin 3 bought and checked, and skin 5
        // unlocked only.
        string info = ObscuredPrefs.GetString(m_ID_Skin, string.Empty);

        if (info != string.Empty)
        {
            string[] items = info.Split(',');
            int num = 0;
            for (int i = 0; i < items.Length; i++)
            {
                // Empty pieces, such as one left by a trailing comma, are skipped; malformed
                // numbers make int.Parse throw.
                if (items[i] != string.Empty)
                {
                    string[] args = items[i].Split('|');

                    WearItemDetail item = new WearItemDetail();
                    item.id = int.Parse(args[0]);
                    item.isBought = args[1] == "1";
                    item.isUnlock = args[2] == "1";
                    item.isCheck = args[3] == "1";

                    // Each item goes into the slot matching its position in the saved text, so
                    // skipped empty pieces leave null slots.
                    m_WearItems[i] = item;
                    num++;

                }
            }
        }
    }

    /// <summary>
    /// 存储皮肤数据
    /// </summary>
    void SaveSkinData()
    {
        string perfs = string.Empty;
        // Null slots are skipped, and a comma follows every written entry except one in the last
        // slot.
        for (int i = 0; i < m_WearItems.Length; i++)
        {
            WearItemDetail item = m_WearItems[i];
            if (item == null)
                continue;
            perfs += string.Empty;
            perfs += item.id;
            perfs += '|';
            perfs += item.isBought ? "1" : "0";
            perfs += '|';
            perfs += item.isUnlock ? "1" : "0";
            perfs += '|';
            perfs += item.isCheck ? "1" : "0";

            if (i < m_WearItems.Length - 1)
                perfs += ',';
        }
        // Save writes the prefs to storage right away.
        ObscuredPrefs.SetString(m_ID_Skin, perfs);
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// 根据ID查找皮肤信息
    /// </summary>
    /// <param name="itemID"></param>
    /// <returns></returns>
    WearItemDetail GetSkin(int itemID)
    {
        // Finds the item with this id. An unknown id gets a blank item in the last free slot, kept
        // in memory until a change saves it, or null when no slot is free.
        WearItemDetail detail = null;
        int emptyIndex = -1;
        bool isSetNew = false;
        for (int i = 0; i < m_WearItems.Length; i++)
        {
            detail = m_WearItems[i];
            if (detail == null)
            {
                emptyIndex = i;
                continue;
            }
            // A matching id returns at once, even when free slots come before it.
            if (detail.id == itemID)
            {
                return detail;
            }
        }
        // isSetNew stays false in this method, so only emptyIndex decides between adding an item
        // and logging the error.
        if (!isSetNew && emptyIndex >= 0)
        {
            detail = new WearItemDetail();
            detail.id = itemID;
            detail.isUnlock = false;
            detail.isCheck = false;
            detail.isBought = false;
            m_WearItems[emptyIndex] = detail;
        }
        else
        {
            Debug.LogError("物品不存在，或者超出列表长度，请查证");
            detail = null;
        }
        return detail;
    }


    /// <summary>
    /// 判断皮肤是否购买
    /// </summary>
    /// <param name="itemID"></param>
    public bool CheckIsBought(int itemID)
    {
        // An unknown id reads as not bought, since the new entry starts with every flag false.
        WearItemDetail item = GetSkin(itemID);
        if (item == null)
            return false;
        return item.isBought;
    }

    /// <summary>
    /// 买入一件物品
    /// </summary>
    /// <param name="itemID"></param>
    public void BuySkin(int itemID)
    {
        WearItemDetail item = GetSkin(itemID);
        if (item == null)
            return;
        // An item that is already bought returns early, so the prefs are not rewritten.
        if (item.isBought)
            return;
        item.isBought = true;
        SaveSkinData();
    }

    /// <summary>
    /// 判断皮肤是否解锁
    /// </summary>
    /// <param name="itemID"></param>
    public bool CheckIsUnlock(int itemID)
    {
        // Uses the same lookup as CheckIsBought but reads the unlock flag instead.
        WearItemDetail item = GetSkin(itemID);
        if (item == null)
            return false;
        return item.isUnlock;
    }

    /// <summary>
    /// 设置皮肤是解锁的
    /// </summary>
    /// <param name="itemID"></param>
    public void SetUnlock(int itemID)
    {
        WearItemDetail item = GetSkin(itemID);
        if (item == null)
            return;
        // Nothing is saved when the flag is already set.
        if (item.isUnlock)
            return;
        item.isUnlock = true;
        SaveSkinData();
    }

    /// <summary>
    /// 判断皮肤是否被选中
    /// </summary>
    /// <param name="itemID"></param>
    public bool CheckIsChecked(int itemID)
    {
        // An unknown id reads as false, and the new entry is not saved.
        WearItemDetail item = GetSkin(itemID);
        if (item == null)
            return false;
        return item.isCheck;
    }

    /// <summary>
    /// 设置皮肤是被选中的
    /// </summary>
    /// <param name="itemID"></param>
    public void SetChecked(int itemID)
    {
        WearItemDetail item = GetSkin(itemID);
        if (item == null)
            return;
        if (item.isCheck)
            return;
        // Only this item's flag changes; other items keep their checked state.
        item.isCheck = true;
        SaveSkinData();
    }
    #endregion

    #region 保存关卡数据集有关操作

    /// <summary>
    /// 加载关卡数据
    /// </summary>
    void LoadLevelData()
    {
        int MaxCount = 50;
        // Unlike skins, loaded level records are packed into consecutive slots from 0 through num.
        m_LevelPlayTimes = new LevelInShopDetail[MaxCount];
        // Saved text such as "2|4|1" yields level 2, played 4 times and finished.
        string info = ObscuredPrefs.GetString(m_ID_Level, string.Empty);

        if (info != string.Empty)
        {
            string[] items = info.Split(',');
            int num = 0;
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i] != string.Empty)
                {
                    LevelInShopDetail item = new LevelInShopDetail();
                    string[] args = items[i].Split('|');
                    item.id = int.Parse(args[0]);
                    item.playTimes = int.Parse(args[1]);
                    item.isFinish = args[2] == "1";
                    m_LevelPlayTimes[num] = item;
                    num++;
                }
            }
        }
    }

    /// <summary>
    /// 存储关卡数据
    /// </summary>
    void SaveLevelData()
    {
        // Uses the same join rules as SaveSkinData, with three fields per entry.
        string perfs = string.Empty;
        for (int i = 0; i < m_LevelPlayTimes.Length; i++)
        {
            LevelInShopDetail level = m_LevelPlayTimes[i];
            if (level == null)
                continue;
            perfs += string.Empty;
            perfs += level.id.ToString();
            perfs += '|';
            perfs += level.playTimes;
            perfs += '|';
            perfs += level.isFinish ? "1" : "0";

            if (i < m_LevelPlayTimes.Length - 1)
                perfs += ',';
        }
        ObscuredPrefs.SetString(m_ID_Level, perfs);
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// 判断关卡玩了多少次
    /// </summary>
    /// <param name="levelID"></param>
    public int CheckLevelIsPlayed(int levelID)
    {
        // Returns 0 for an id with no record; no record is created.
        for (int i = 0; i < m_LevelPlayTimes.Length; i++)
        {
            LevelInShopDetail item = m_LevelPlayTimes[i];
            if (item == null)
                continue;
            if (item.id == levelID)
            {
                return item.playTimes;
            }
        }
        return 0;
    }

    /// <summary>
    /// 判断关卡是否已经成功
    /// </summary>
    /// <param name="levelID"></param>
    public bool CheckLevelIsFinish(int levelID)
    {
        // Returns false for an id with no record, without creating one.
        for (int i = 0; i < m_LevelPlayTimes.Length; i++)
        {
            LevelInShopDetail item = m_LevelPlayTimes[i];
            if (item == null)
                continue;
            if (item.id == levelID)
            {
                return item.isFinish;
            }
        }
        return false;
    }

    /// <summary>
    /// 增加关卡的游玩次数
    /// </summary>
    /// <param name="levelID"></param>
    public void AddLevelPlayTimes(int levelID)
    {
        // isSetNew only guards the insert, because the matching branch already returns.
        bool isSetNew = false;
        int emptyIndex = -1;
        for (int i = 0; i < m_LevelPlayTimes.Length; i++)
        {
            LevelInShopDetail item = m_LevelPlayTimes[i];
            if (item == null)
            {
                emptyIndex = i;
                continue;
            }
            if (item.id == levelID)
            {
                // For an existing record, the count goes up by one and is saved immediately.
                item.playTimes++;
                SaveLevelData();
                isSetNew = true;
                return;
            }
        }
        // An unknown id starts at one play in the highest free slot; when all 50 slots are taken,
        // the call does nothing.
        if (emptyIndex >= 0 && !isSetNew)
        {
            LevelInShopDetail item = new LevelInShopDetail();
            item.id = levelID;
            item.isFinish = false;
            item.playTimes = 1;
            m_LevelPlayTimes[emptyIndex] = item;
            SaveLevelData();
        }

    }

    /// <summary>
    /// 设置关卡成功
    /// </summary>
    /// <param name="levelID"></param>
    public void FinishLevel(int levelID)
    {
        int emptyIndex = -1;
        bool isSetNew = false;
        // The loop does not stop on a match, so every record with this id is marked finished, and
        // each match triggers its own save.
        for (int i = 0; i < m_LevelPlayTimes.Length; i++)
        {
            LevelInShopDetail item = m_LevelPlayTimes[i];
            if (item == null)
            {
                emptyIndex = i;
                continue;
            }
            if (item.id == levelID)
            {
                item.isFinish = true;
                SaveLevelData();
                isSetNew = true;
            }
        }
        // An unknown id gets a new record that counts as one play and is already finished.
        if (emptyIndex >= 0 && !isSetNew)
        {
            LevelInShopDetail item = new LevelInShopDetail();
            item.id = levelID;
            item.isFinish = true;
            item.playTimes = 1;
            m_LevelPlayTimes[emptyIndex] = item;
            SaveLevelData();
        }
    }
    #endregion
}
