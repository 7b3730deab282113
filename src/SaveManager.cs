/*
 * Keeps the player's saved state in memory (gold, scores, skins, particle choice, sound and shake
 * settings, ad removal and several counters) and writes each change to ObscuredPrefs. OnAwake must
 * run first. It loads every value with a default, creates the unlock and shop data managers, and
 * then updates the login record and the daily play counter. On first launch it also grants and
 * equips starter items. Every mutator writes and saves at once, so callers need no separate save
 * step, and most setters return early when the value would not change.
 */
using System;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class SaveManager : MonoBehaviour, IManager
{
    /// <summary>
    /// Storage keys, one per value. Renaming a key leaves the old saved data unread, so that value
    /// falls back to its OnAwake default.
    /// </summary>
    private readonly string m_ID_Gold = "Save_ID_Gold";
    private readonly string m_ID_ParticleType = "Save_ID_ParticleType";
    private readonly string m_ID_ParticleColor = "Save_ID_ParticleColor";
    private readonly string m_ID_Particle = "Save_ID_Particle";
    private readonly string m_ID_IsMute = "Save_ID_IsMute";
    private readonly string m_ID_IsShake = "Save_ID_IsShake";
    private readonly string m_ID_ScoreTop = "Save_ID_ScoreTop";
    private readonly string m_ID_ScoreLast = "Save_ID_ScoreLast";
    private readonly string m_ID_PlayerSkin = "Save_ID_PlayerSkin";
    private readonly string m_ID_RingSkin = "Save_ID_RingSkin";
    private readonly string m_ID_LastLoginTimes = "Save_ID_LastLoginTimes";
    private readonly string m_ID_NoAds = "Save_ID_NoAds";
    private readonly string m_ID_SkinCount = "Save_ID_SkinCount";

    private readonly string m_ID_SecondChance = "Save_ID_SecondChance";

    private readonly string m_ID_PlayTimes = "Save_ID_PlayTimes";
    private readonly string m_ID_LastPlayDay = "Save_ID_LastPlayDay";
    private readonly string m_ID_IsNewDay = "Save_ID_IsNewDay";

    private ObscuredInt m_Gold = 0;

    private ObscuredString m_ParticleType;
    private ObscuredString m_ParticleColor;
    private ObscuredString m_Particle;

    private ObscuredInt m_ScoreTop;
    private ObscuredInt m_ScoreLast;

    private ObscuredString m_PlayerSkin;

    private ObscuredString m_RingSkin;

    private UnlockDataManager m_UnlockDataManager;

    private ShopDataManager m_ShopDataManager;
    /// <summary>
    /// Time of the last counted login, restored from and written back to the comma-separated string
    /// under m_ID_LastLoginTimes.
    /// </summary>
    private DateTime m_LastLoginTime;

    /// <summary>
    /// Total days with a counted login. m_UninterruptedLoginDays below holds the current streak,
    /// which SaveLoginTime passes to the unlock manager.
    /// </summary>
    private ObscuredInt m_LoginDays;
    private ObscuredInt m_UninterruptedLoginDays;

    private ObscuredBool m_NoAds;

    private ObscuredInt m_SkinCount;

    private ObscuredInt m_SecondChance;

    private ObscuredInt m_PlayTimes;

    /// <summary>
    /// Plays counted since the stored day began: raised by ChangeNewDayPlayTime and set to zero by
    /// IsNewDay when the calendar date moves on.
    /// </summary>
    private ObscuredInt m_NewDay;

    private bool m_IsMute;

    private bool m_IsShake;

    public int gold
    {
        get { return (int) m_Gold; }
    }

    public string particleType
    {
        get { return (string) m_ParticleType; }
    }

    public string particleColor
    {
        get { return (string) m_ParticleColor; }
    }

    public string particle
    {
        get { return (string) m_Particle; }
    }

    public bool isMute
    {
        get { return m_IsMute; }
    }

    public bool isShake
    {
        get { return m_IsShake; }
    }

    public bool isNoAds
    {
        get { return m_NoAds; }
    }

    public int scoreTop
    {
        get { return (int) m_ScoreTop; }
    }

    public int scoreLast
    {
        get { return (int) m_ScoreLast; }
    }

    public string playerSkin
    {
        get { return (string) m_PlayerSkin; }
    }

    public string ringSkin
    {
        get { return (string) m_RingSkin; }
    }

    public ShopDataManager shopDataManager
    {
        get { return m_ShopDataManager; }
    }

    public UnlockDataManager unlockDataManager
    {
        get { return m_UnlockDataManager; }
    }

    public int skinCount
    {
        get { return m_SkinCount; }
    }

    public int SecondChanceCount
    {
        get { return m_SecondChance; }
    }

    public int PlayTimes
    {
        get { return m_PlayTimes; }
    }

    public int NewDay
    {
        get { return m_NewDay; }
    }

    public void OnAwake()
    {
        m_ParticleType = ObscuredPrefs.GetString(m_ID_ParticleType, string.Empty);
        m_ParticleColor = ObscuredPrefs.GetString(m_ID_ParticleColor, string.Empty);
        m_Particle = ObscuredPrefs.GetString(m_ID_Particle, "0");

        m_Gold = ObscuredPrefs.GetInt(m_ID_Gold, 0);
        m_IsMute = ObscuredPrefs.GetBool(m_ID_IsMute, false);
        m_IsShake = ObscuredPrefs.GetBool(m_ID_IsShake, true);
        m_ScoreTop = ObscuredPrefs.GetInt(m_ID_ScoreTop, 0);
        m_ScoreLast = ObscuredPrefs.GetInt(m_ID_ScoreLast, 0);
        m_PlayerSkin = ObscuredPrefs.GetString(m_ID_PlayerSkin, "0");
        m_RingSkin = ObscuredPrefs.GetString(m_ID_RingSkin, "0");
        m_NoAds = ObscuredPrefs.GetBool(m_ID_NoAds, false);
        m_SkinCount = ObscuredPrefs.GetInt(m_ID_SkinCount, 0);
        m_SecondChance = ObscuredPrefs.GetInt(m_ID_SecondChance, 0);
        m_PlayTimes = ObscuredPrefs.GetInt(m_ID_PlayTimes, 0);
        m_NewDay = ObscuredPrefs.GetInt(m_ID_IsNewDay, 0);

        // The unlock manager must exist before LoadLoginTime, because SaveLoginTime calls into it.
        m_UnlockDataManager = new UnlockDataManager();
        m_UnlockDataManager.OnAwake();

        m_ShopDataManager = new ShopDataManager();
        m_ShopDataManager.OnAwake();

        // LoadLoginTime compares elapsed 24-hour spans, while IsNewDay compares calendar dates, so
        // the two can disagree shortly after midnight.
        LoadLoginTime();
        IsNewDay();

        // Reads the flag from plain PlayerPrefs, where a missing key gives 0, so this block runs
        // once until the flag is set below.
        if (PlayerPrefs.GetInt("First") == 0)
        {
            shopDataManager.SetChecked(1);
            shopDataManager.SetChecked(31);
            // Each BuySkin is followed by ChangeSkinCount, so the three starter purchases raise
            // the saved skin count by three.
            shopDataManager.BuySkin(01);
            ChangeSkinCount();

            shopDataManager.BuySkin(31);
            ChangeSkinCount();

            shopDataManager.BuySkin(45);
            ChangeSkinCount();

            shopDataManager.CheckIsUnlock(1);
            shopDataManager.CheckIsUnlock(31);

            // Particle "45" differs from the loaded default "0" on first launch, so it is stored,
            // along with the default type and color arguments of ChangePlayerParticle.
            ChangePlayerParticle("45");
            ChangePlayerSkin("1");
            ChangeRingSkin("31");
            
            PlayerPrefs.SetInt("First",1);
            PlayerPrefs.Save();
        }
    }

    public void OnStart()
    {
    }

    /// <summary>
    /// Not guarded by IsNewDay; callers rely on OnAwake having already reset the counter for a new
    /// date.
    /// </summary>
    public void ChangeNewDayPlayTime()
    {
        ++m_NewDay;
        ObscuredPrefs.SetInt(m_ID_IsNewDay, m_NewDay);
        ObscuredPrefs.Save();
        Debug.Log("每天次数："+m_NewDay);
    }
    
    public void IsNewDay()
    {
        // The stored day is written with the "d" format in the invariant culture, and it is parsed
        // back in the same culture below.
        var layPlayDay = ObscuredPrefs.GetString(m_ID_LastPlayDay, string.Empty);
        if (layPlayDay != string.Empty)
        {
            // Only the date parts are compared. A save from yesterday at 23:59 read today at 00:01
            // gives Days = 1, so the counter resets and today's date is stored.
            if ((DateTime.Now.Date - Convert.ToDateTime(layPlayDay, CultureInfo.InvariantCulture)).Days >= 1)
            { 
                m_NewDay = 0;
                ObscuredPrefs.SetInt(m_ID_IsNewDay, m_NewDay);
                ObscuredPrefs.SetString(m_ID_LastPlayDay, DateTime.Now.ToString("d", CultureInfo.InvariantCulture));
                Debug.Log("新的一天===="+m_NewDay);
            }
        }
        else
        {
            // On the first run only the date is recorded. m_NewDay keeps whatever value OnAwake
            // loaded.
            layPlayDay = DateTime.Now.ToString("d", CultureInfo.InvariantCulture);
            ObscuredPrefs.SetString(m_ID_LastPlayDay, layPlayDay);
            Debug.Log("保存："+layPlayDay);
        }
        ObscuredPrefs.Save();
    }

    public void LoadLoginTime()
    {
        string timeDatas = ObscuredPrefs.GetString(m_ID_LastLoginTimes, string.Empty);
        if (timeDatas != string.Empty)
        {
            string[] times = timeDatas.Split(',');
            // Stored format is "time,totalDays,streakDays", as written by SaveLoginTime, in the
            // invariant culture so a change of device culture still reads it.
            m_LastLoginTime = DateTime.Parse(times[0], CultureInfo.InvariantCulture);
            m_LoginDays = int.Parse(times[1]);
            m_UninterruptedLoginDays = int.Parse(times[2]);
            // Elapsed time is measured from the exact stored time, not from midnight. For example,
            // a last login 30 hours ago gives Days = 1 and counts a new day, while 20 hours ago
            // counts nothing and saves nothing.
            TimeSpan time = DateTime.Now - m_LastLoginTime;
            if (time.Days >= 1)
            {
                m_LastLoginTime = DateTime.Now;
                ++m_LoginDays;
                ++m_UninterruptedLoginDays;
                // A gap of two or more whole days (say 50 hours, Days = 2) breaks the streak. The
                // streak restarts at 1, but the total still rises by one.
                if (time.Days > 1)
                {
                    m_UninterruptedLoginDays = 1;
                }

                SaveLoginTime();
            }
        }
        else
        {
            // With no saved record, this launch counts as day one of both the total and the
            // streak.
            m_LastLoginTime = DateTime.Now;
            m_LoginDays = 1;
            m_UninterruptedLoginDays = 1;
            SaveLoginTime();
        }
    }

    private void SaveLoginTime()
    {
        // Written as "time,totalDays,streakDays" in the invariant culture, which matches what
        // LoadLoginTime parses.
        string time = m_LastLoginTime.ToString(CultureInfo.InvariantCulture) + ',' + m_LoginDays + ',' + m_UninterruptedLoginDays;
        ObscuredPrefs.SetString(m_ID_LastLoginTimes, time);
        ObscuredPrefs.Save();

        // The unlock checks run only when the record is saved, which happens on first launch and
        // once per counted new day.
        m_UnlockDataManager.CheckTotalLoginTimes();

        m_UnlockDataManager.CheckUninterruptedLoginDays(m_UninterruptedLoginDays);
    }

    public void ChangeSkinCount()
    {
        ++m_SkinCount;
        ObscuredPrefs.SetInt(m_ID_SkinCount, m_SkinCount);
        ObscuredPrefs.Save();
    }

    public void ChangeSecondChance()
    {
        ++m_SecondChance;
        ObscuredPrefs.SetInt(m_ID_SecondChance, m_SecondChance);
        ObscuredPrefs.Save();
    }

    public void ChangePlayTimes()
    {
        ++m_PlayTimes;
        ObscuredPrefs.SetInt(m_ID_PlayTimes, m_PlayTimes);
        ObscuredPrefs.Save();
    }


    /// <summary>
    /// The equality check runs before clamping. A negative value such as -5 is stored as 0.
    /// </summary>
    public void ChangeScoreLast(int changeValue)
    {
        if (changeValue == m_ScoreLast)
        {
            return;
        }

        m_ScoreLast = changeValue;
        m_ScoreLast = Mathf.Max(m_ScoreLast, 0);
        ObscuredPrefs.SetInt(m_ID_ScoreLast, m_ScoreLast);
        ObscuredPrefs.Save();
    }

    public void ChangeScoreTop(int changeValue)
    {
        // Only a strictly higher, non-zero score replaces the best. For example, with a best of
        // 120, a score of 90 is ignored and 150 is stored.
        if (changeValue == 0)
        {
            return;
        }

        if (changeValue <= m_ScoreTop)
        {
            return;
        }

        m_ScoreTop = changeValue;
        m_ScoreTop = Mathf.Max(m_ScoreTop, 0);
        ObscuredPrefs.SetInt(m_ID_ScoreTop, m_ScoreTop);
        ObscuredPrefs.Save();
    }

    public void ChangeRingSkin(string skin)
    {
        if (skin == m_RingSkin)
        {
            return;
        }

        m_RingSkin = skin;
        ObscuredPrefs.SetString(m_ID_RingSkin, m_RingSkin);
        ObscuredPrefs.Save();
    }

    public void ChangePlayerSkin(string skin)
    {
        if (skin == m_PlayerSkin)
        {
            return;
        }

        m_PlayerSkin = skin;
        ObscuredPrefs.SetString(m_ID_PlayerSkin, m_PlayerSkin);
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// When the particle ID already matches, the method returns before ChangeParticle, so any new
    /// type and color arguments are ignored.
    /// </summary>
    public void ChangePlayerParticle(string particle, string particleType = "Acid", string particleColor = "Green")
    {
        if (particle == m_Particle)
        {
            return;
        }

        m_Particle = particle;
        ObscuredPrefs.SetString(m_ID_Particle, m_Particle);
        ObscuredPrefs.Save();

        ChangeParticle(particleType, particleColor);
    }

    public void ChangeShake(bool isShake)
    {
        if (m_IsShake == isShake)
        {
            return;
        }

        m_IsShake = isShake;
        ObscuredPrefs.SetBool(m_ID_IsShake, m_IsShake);
        ObscuredPrefs.Save();
    }

    public void ChangeMute(bool isMute)
    {
        if (m_IsMute == isMute)
        {
            return;
        }

        m_IsMute = isMute;
        ObscuredPrefs.SetBool(m_ID_IsMute, m_IsMute);
        ObscuredPrefs.Save();
    }

    public void ChangeParticle(string particleType, string particleColor)
    {
        // A null or empty type or color clears both, so type and color are always set or cleared
        // together. Nothing is saved if both are already empty.
        if (particleType == string.Empty || particleColor == string.Empty || particleType == null ||
            particleColor == null)
        {
            if (m_ParticleType == string.Empty && m_ParticleColor == string.Empty)
            {
                return;
            }

            m_ParticleType = string.Empty;
            m_ParticleColor = string.Empty;
        }
        else
        {
            if (m_ParticleType == particleType && m_ParticleColor == particleColor)
            {
                return;
            }

            m_ParticleType = particleType;
            m_ParticleColor = particleColor;
        }

        ObscuredPrefs.SetString(m_ID_ParticleType, m_ParticleType);
        ObscuredPrefs.SetString(m_ID_ParticleColor, m_ParticleColor);
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// changeValue is a delta and may be negative. The total is clamped at zero, so gold 30 with a
    /// change of -50 is stored as 0.
    /// </summary>
    public void ChangeGold(int changeValue)
    {
        if (changeValue == 0)
        {
            return;
        }

        m_Gold += changeValue;
        m_Gold = Mathf.Max(m_Gold, 0);
        ObscuredPrefs.SetInt(m_ID_Gold, m_Gold);
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// Returns early when the flag is unchanged; otherwise it stores and saves the new value at
    /// once.
    /// </summary>
    public void ChangeNoAds(bool isNoAds)
    {
        if (m_NoAds == isNoAds)
        {
            return;
        }

        m_NoAds = isNoAds;
        ObscuredPrefs.SetBool(m_ID_NoAds, m_NoAds);
        ObscuredPrefs.Save();
    }
}
