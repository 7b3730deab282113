/*
 * Checks the save and unlock rules without the host by building a SaveManager on a bare GameObject
 * and calling OnAwake and then OnStart. Engine.Reset runs between two Load calls, so the second
 * manager must read back what the first one saved. The unlock tests read tiers 0 to 3 of one
 * unlock type. The comments give the targets of the first three tiers, and the fourth tier stays 0
 * in every case shown.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// Rules of SaveManager, ShopDataManager and UnlockDataManager on a fresh prefs folder; targets come
/// from Resources/Data/UnlockData.json.
/// </summary>
public class SaveRulesTests : TempPrefs
{
    // As GameManager.Awake/Start do.
    private static SaveManager Load()
    {
        SaveManager save = new GameObject("GM").AddComponent<SaveManager>();
        save.OnAwake();
        save.OnStart();
        return save;
    }

    private static int[] Tiers(UnlockDataManager unlock, UnlockType type)
    {
        // Returns the saved progress of tiers 0 to 3 for one unlock type.
        return new[] { unlock.GetSaveList(type, 0), unlock.GetSaveList(type, 1), unlock.GetSaveList(type, 2), unlock.GetSaveList(type, 3) };
    }

    [Fact]
    public void FirstStartGrantsAndWearsStarterSkins()
    {
        SaveManager save = Load();
        ShopDataManager shop = save.shopDataManager;

        // The first load grants ids 1, 31 and 45 and marks only 1 and 31 checked.
        Assert.True(shop.CheckIsBought(1) && shop.CheckIsBought(31) && shop.CheckIsBought(45));
        Assert.True(shop.CheckIsChecked(1) && shop.CheckIsChecked(31));
        Assert.Equal(3, save.skinCount);
        Assert.Equal("1", save.playerSkin);
        Assert.Equal("31", save.ringSkin);
        Assert.Equal("45", save.particle);
        Assert.Equal("Acid", save.particleType);
        Assert.Equal("Green", save.particleColor);
    }

    [Fact]
    public void GoldNeverBelowZero()
    {
        SaveManager save = Load();
        save.ChangeGold(30);
        save.ChangeGold(-50);

        Assert.Equal(0, save.gold);
        // 30 minus 50 stops at 0, not -20; the default of -1 shows that the floored value was
        // written to prefs.
        Assert.Equal(0, PlayerPrefs.GetInt("Save_ID_Gold", -1));
    }

    [Fact]
    public void BestScoreOnlyRisesLastScoreAlwaysSet()
    {
        SaveManager save = Load();
        // Two runs as StageManager ends them: 50, then 20.
        save.ChangeScoreLast(50);
        save.ChangeScoreTop(50);
        save.ChangeScoreLast(20);
        save.ChangeScoreTop(20);

        // The lower second run replaces the last score but not the best.
        Assert.Equal(50, save.scoreTop);
        Assert.Equal(20, save.scoreLast);
    }

    [Fact]
    public void SecondLoadReadsWhatFirstSaved()
    {
        SaveManager first = Load();
        first.shopDataManager.BuySkin(5);
        first.shopDataManager.AddLevelPlayTimes(2);
        first.shopDataManager.AddLevelPlayTimes(2);
        first.shopDataManager.FinishLevel(2);
        first.unlockDataManager.ChangeData(UnlockType.watch_video, 2);
        first.ChangePlayerSkin("5");
        first.ChangeGold(40);
        first.ChangeScoreTop(12);

        Engine.Reset();
        SaveManager second = Load();
        ShopDataManager shop = second.shopDataManager;

        Assert.True(shop.CheckIsBought(5) && shop.CheckIsBought(45) && shop.CheckIsChecked(31));
        Assert.Equal(3, second.skinCount);
        Assert.Equal("5", second.playerSkin);
        Assert.Equal(2, shop.CheckLevelIsPlayed(2));
        Assert.True(shop.CheckLevelIsFinish(2));
        // With targets 1, 3 and 10, watching 2 caps the first tier at 1 and leaves 2 in the next
        // two.
        Assert.Equal(new[] { 1, 2, 2, 0 }, Tiers(second.unlockDataManager, UnlockType.watch_video));
        // The second Load adds no login day, so each tier stays at 1.
        Assert.Equal(new[] { 1, 1, 1, 0 }, Tiers(second.unlockDataManager, UnlockType.total_loginDays));
        Assert.Equal(40, second.gold);
        Assert.Equal(12, second.scoreTop);
    }

    [Fact]
    public void LoginTimeReadsBackAfterACultureChange()
    {
        CultureInfo old = CultureInfo.CurrentCulture;
        try
        {
            // A Persian date read under en-US lies centuries back and would count a second login.
            CultureInfo.CurrentCulture = new CultureInfo("fa-IR");
            // The first Load saves the login time under fa-IR; after the reset the second Load
            // reads it under en-US.
            Load();
            Engine.Reset();
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            Assert.Equal(new[] { 1, 1, 1, 0 }, Tiers(Load().unlockDataManager, UnlockType.total_loginDays));
        }
        finally
        {
            CultureInfo.CurrentCulture = old;
        }
    }

    [Fact]
    public void AnUnknownIdHasNoItemOnceEverySlotIsTaken()
    {
        ShopDataManager shop = Load().shopDataManager;
        // Ids 1 to 80 fill the 80 slots.
        for (int id = 1; id <= 80; id++)
        {
            // Each id asked about takes a slot.
            shop.CheckIsBought(id);
        }
        // With every slot taken, an unknown id has no item and reads as not bought.
        Assert.False(shop.CheckIsBought(999));
    }

    [Fact]
    public void ExactScoreSetsOnlyTheTierWithThatTarget()
    {
        UnlockDataManager unlock = Load().unlockDataManager;
        // Targets 5, 20, 50.
        unlock.ChangeData(UnlockType.get_specify_scores, 20);
        unlock.ChangeData(UnlockType.get_specify_scores, 21);

        // 20 matches the second target and is stored there; 21 matches none, so it changes
        // nothing.
        Assert.Equal(new[] { 0, 20, 0, 0 }, Tiers(unlock, UnlockType.get_specify_scores));
    }

    [Fact]
    public void BestValueRaisesTiersBelowTheirTarget()
    {
        UnlockDataManager unlock = Load().unlockDataManager;
        // Targets 10, 30, 60; a tier stops once reached, and may pass its target.
        unlock.ChangeData(UnlockType.get_scores, 25);
        unlock.ChangeData(UnlockType.get_scores, 15);
        unlock.ChangeData(UnlockType.get_scores, 40);

        // 25 fills all three tiers and reaches the first target of 10; 15 is below the stored
        // values and does nothing; 40 raises the two tiers still under 30 and 60.
        Assert.Equal(new[] { 25, 40, 40, 0 }, Tiers(unlock, UnlockType.get_scores));
    }

    [Fact]
    public void FinishCountAddsOneUpToTheTarget()
    {
        UnlockDataManager unlock = Load().unlockDataManager;
        // Targets 1, 2, 3; the value is ignored.
        unlock.ChangeData(UnlockType.finish_challenges, 5);
        unlock.ChangeData(UnlockType.finish_challenges);
        unlock.ChangeData(UnlockType.finish_challenges);
        unlock.ChangeData(UnlockType.finish_challenges);

        // Four calls add 1 each, capped per tier: 1,1,1, then 1,2,2, then 1,2,3, then 1,2,3.
        Assert.Equal(new[] { 1, 2, 3, 0 }, Tiers(unlock, UnlockType.finish_challenges));
    }

    [Fact]
    public void CountersAddCappedAtTheTarget()
    {
        UnlockDataManager unlock = Load().unlockDataManager;
        // Targets 1, 3, 10: adding 5 caps the first two; no value adds 1.
        unlock.ChangeData(UnlockType.use_life, 5);
        unlock.ChangeData(UnlockType.use_life);
        unlock.ChangeData(UnlockType.use_life, 9);

        // 5 gives 1,3,5, no value gives 1,3,6, and 9 would make 15 but is capped at 10.
        Assert.Equal(new[] { 1, 3, 10, 0 }, Tiers(unlock, UnlockType.use_life));
    }

    [Fact]
    public void AchievedLockAndPercentFollowCountAgainstTarget()
    {
        UnlockDataManager unlock = Load().unlockDataManager;
        // Targets 1, 3, 10, none after: counts become 1, 3, 7.
        unlock.ChangeData(UnlockType.watch_video, 7);
        UnlockType v = UnlockType.watch_video;

        Assert.True(unlock.HasAchieve(v, 1));
        Assert.False(unlock.HasAchieve(v, 2));
        Assert.False(unlock.HasAchieve(v, 3));
        Assert.True(unlock.HasAchieve(v, 10));
        Assert.True(unlock.isLock(v, 1));
        Assert.False(unlock.isLock(v, 2));
        Assert.True(unlock.isLock(v, 3));
        Assert.Equal(1, unlock.AchievementPercent(v, 1));
        Assert.Equal(0, unlock.AchievementPercent(v, 2));
    }
}
