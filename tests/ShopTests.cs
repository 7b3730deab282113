/*
 * Plays the shop through host commands, then calls the shop, particle and unlock managers
 * directly, checking panel text, shown markers, gold, saved prefs and playing trails. Gold50
 * yields 50 gold from two notifications, and the tests spend it to watch balances drop by item
 * prices. On, Markers and Trails read the live scene: On turns a named field into its GameObject's
 * activeSelf, Markers lists a skin cell's active markers, and Trails names the parent of each
 * playing particle system under the player. The rule tests after the divider set save flags by
 * hand before refreshing the UI.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host.Scene;

/// <summary>Jobs 7, 8, 10 and 11 through the host, then their rules. Gold comes from notifications (25 a second).</summary>
public class ShopTests : Played
{
    /// <summary>
    /// Each notify adds 25 gold; the 1.1-second wait after each keeps the two notifications in
    /// separate seconds, giving 50.
    /// </summary>
    private static readonly string[] Gold50 = { "notify", "wait 1.1", "notify", "wait 1.1" };

    private static bool On(object owner, string field)
    {
        // The field may hold a GameObject or a component, and for a component its owning
        // GameObject is used. activeSelf reads the object's own flag, ignoring its parents. A null
        // or other-typed field throws at the cast or dereference.
        object o = Get(owner, field);
        return (o as GameObject ?? ((Component)o).gameObject).activeSelf;
    }

    private static string Markers(Panel_SkinCell cell)
    {
        // The order is fixed as wear, mask, new. For example, a cell with only its new badge
        // active gives "m_New", and one with none active gives an empty string.
        return string.Join(",", new[] { "m_WearLayer", "m_Mask", "m_New" }.Where(f => On(cell, f)));
    }

    private static List<string> Trails()
    {
        // Searches inactive children too, keeps only systems that are playing and reports each
        // one's parent name, such as Follow_Fire_Red.
        return GameManager.PlayerManager.player.GetComponentsInChildren<ParticleSystem>(true)
            .Where(p => p.isPlaying).Select(p => p.transform.parent.name).ToList();
    }

    [Fact]
    public void BallsAndRingsShowStatesBuyWithGoldAndEquip()
    {
        Start();
        string shop = Do("click m_skinBtn", "wait 1.5", "show");
        Assert.Contains("text m_process: 3/80", shop);
        Assert.Contains("shown BallPage/Ball_1/m_WearLayer", shop);
        Assert.Contains("shown BallPage/Ball_2/m_Mask", shop);

        // Ball 2 costs 30 while gold is 0, so pressing buy opens the video offer instead of
        // buying.
        string item = Do("click Ball_2/m_Button", "wait 1", "show");
        Assert.Contains("text m_describe: End an endless run with exactly 5 points", item);
        Assert.Contains("text m_process: 0/5", item);
        Assert.Contains("text m_price: 30", item);
        Assert.Contains("image m_icon: item_2", item);
        Assert.Contains("panel Panel_LookVideo", Do("click m_buyButton", "wait 1", "show"));

        Do("click m_backButton2");
        Do(Gold50);
        // After Gold50, 50 minus 30 leaves 20, and the owned count goes from 3 to 4 out of 80.
        string bought = Do("click m_buyButton", "wait 1", "show");
        Assert.Contains("gold: 20", bought);
        Assert.Contains("text m_process: 4/80", bought);
        Assert.Contains("shown BallPage/Ball_2/m_New", bought);
        Assert.DoesNotContain("Ball_2/m_Mask", bought);

        // Clicking an owned ball equips it: the wear layer moves onto it and its new marker
        // clears.
        string worn = Do("click Ball_2/m_Button", "wait 1", "show");
        Assert.Contains("shown BallPage/Ball_2/m_WearLayer", worn);
        Assert.DoesNotContain("Ball_2/m_New", worn);
        Assert.Contains("image m_FaceSkin: ball_2", Do("click m_closeBtn", "wait 1", "show"));
        Assert.Equal(0, m_Game.Exceptions);

        // Without achievements a locked ring is bought at once, or the video panel offers coins.
        Start("--no-achievements");
        // One notification gives 25 and the final gold is 5, so ring 33 cost 20 and was bought at
        // once; ring 32 instead opens the video panel.
        string ring = Do("notify", "wait 1.1", "click m_skinBtn", "wait 1", "click m_ringBtn", "wait 1.5", "click Ring_33/m_Button", "wait 0.5", "show");
        Assert.Contains("gold: 5", ring);
        Assert.Contains("shown RingPage/Ring_33/m_New", ring);
        Assert.Contains("panel Panel_LookVideo", Do("click Ring_32/m_Button", "wait 1", "show"));
        string equipped = Do("click m_backButton2", "wait 1", "click Ring_33/m_Button", "wait 0.5", "show", "prefs");
        Assert.Contains("shown RingPage/Ring_33/m_WearLayer", equipped);
        Assert.Contains("Save_ID_RingSkin = 33", equipped);
        Do("click m_closeBtn", "wait 1", "click m_startBtn", "wait 1");
        // The first ring of the run uses the saved skin 33's front sprite.
        Ring front = ((Ring[])Get(GameManager.StageManager, "m_Rings"))[0];
        Assert.Equal("ring_front_33", ((SpriteRenderer)Get(front, "m_FrontSprite")).sprite.name);
        Assert.Equal(0, m_Game.Exceptions);
    }

    [Fact]
    public void EffectsPreviewTypesAndColoursThenBuyAndEquipForTheNextRun()
    {
        Start();
        string page = Do("click m_skinBtn", "wait 1", "click m_effectBtn", "wait 1", "show");
        Assert.Contains("button EffectPage/Effects/AcidType/Acid_Modular", page);
        Assert.DoesNotContain("FireType", page);
        Assert.Contains("text EffectPage/Effects/m_coinText: 30", page);
        Assert.Contains("shown EffectPage/Effects/AcidType/Acid_Green/mask", page);

        // The preview ball floats under the player camera, pushed every five seconds.
        Transform ball = GameManager.PlayerManager.player;
        Rigidbody2D body = ball.GetComponent<Rigidbody2D>();
        // At 3.5 seconds the ball has been slowing since its last push. One second later the push
        // at 5 seconds has come, so its x velocity is higher.
        Do("wait 3.5");
        float slowed = body.velocity.x;
        Do("wait 1");
        Assert.True(body.velocity.x > slowed);
        Assert.Equal(0.3f, ball.position.y, 2);
        Assert.True(GameManager.CameraManager.playerCamera.gameObject.activeSelf);
        Assert.Equal(ball.position.x, GameManager.CameraManager.playerCamera.transform.position.x, 2);

        // Moving right swaps the Acid type for Fire. Picking Fire_Red shows its price of 40 and
        // plays its follow trail on the preview ball.
        string fire = Do("click m_rightBtn", "wait 0.5", "click FireType/Fire_Red", "show");
        Assert.DoesNotContain("AcidType", fire);
        Assert.Contains("text EffectPage/Effects/m_coinText: 40", fire);
        Assert.Contains("button EffectPage/Effects/m_leftBtn", fire);
        Assert.Contains("Follow_Fire_Red", Trails());

        Assert.Contains("panel Panel_LookVideo", Do("click m_buyBtn", "wait 1", "show"));
        Do("click m_backButton2", "wait 1");
        Do(Gold50);
        // After Gold50, 50 minus 40 leaves 10, and the buy button gives way to equip.
        string bought = Do("click m_buyBtn", "show");
        Assert.Contains("gold: 10", bought);
        Assert.Contains("button EffectPage/Effects/m_equipBtn", bought);
        string equipped = Do("click m_equipBtn", "show", "prefs");
        Assert.Contains("shown EffectPage/Effects/FireType/Fire_Red/mask", equipped);
        // Equipping saves the effect id 53, with its type and colour as separate keys.
        Assert.Contains("Save_ID_Particle = 53", equipped);
        Assert.Contains("Save_ID_ParticleType = Fire", equipped);
        Assert.Contains("Save_ID_ParticleColor = Red", equipped);
        Assert.Contains("AcidType/Acid_Green", Do("click m_leftBtn", "wait 0.5", "show"));
        Assert.Equal(0, m_Game.Exceptions);

        // A fresh start keeps the saved choice, so the run plays only the Fire Red trail.
        Start();
        Do("click m_startBtn", "wait 1");
        Assert.Equal(new[] { "Follow_Fire_Red" }, Trails());
        Assert.Equal(0, m_Game.Exceptions);
    }

    [Fact]
    public void VideosPayTwentyFiveUnlessSkipped()
    {
        Start();
        Do("click m_skinBtn", "wait 1.5", "click Ball_2/m_Button", "wait 1", "click m_buyButton", "wait 1");
        // With the video set to skipped, pressing look leaves gold at 0 and logs remark 0. With it
        // set to watched, the same press pays 25.
        string skipped = Do("video skipped", "click Panel_LookVideo/m_lookButton", "wait 1", "show", "events");
        Assert.Contains("gold: 0", skipped);
        Assert.Contains("CheckPoint video_shop source= remark=0", skipped);
        string watched = Do("video watched", "click Panel_LookVideo/m_lookButton", "wait 0.5", "show");
        Assert.Contains("gold: 25", watched);
        Assert.Contains("text m_CoinText: x25", watched);
        // The video panel closes by itself within the extra wait.
        Assert.DoesNotContain("panel Panel_LookVideo", Do("wait 1.5", "show"));

        // Item 7's video counts for the watch-video target and pays when its panel closes.
        string offer = Do("click m_backButton", "wait 1", "click Ball_7/m_Button", "wait 1", "show");
        Assert.Contains("button m_lookButton", offer);
        Do("click Panel_ShowItems/m_lookButton", "wait 0.5");
        // One look at item 7's video raises the watch_video counter for index 0 to 1.
        Assert.Equal(1, GameManager.SaveManager.unlockDataManager.GetSaveList(UnlockType.watch_video, 0));
        Assert.Contains("gold: 25", Do("show"));
        // The look-video reward's close handler ran once: the closed item panel stays closed.
        string closed = Do("click m_backButton", "wait 3", "show");
        // 25 from the video plus 25 paid on close gives 50.
        Assert.Contains("gold: 50", closed);
        Assert.DoesNotContain("panel Panel_ShowItems", closed);

        // The third run of the day starts with a video worth 25.
        Do("click m_closeBtn", "wait 1.5", "click m_startBtn", "wait 1", "click m_pauseBtn", "click Panel_Pause/m_replayBtn", "wait 1", "events");
        // Start followed by two replays makes this the third run of the day, so its video pays 25
        // and gold goes from 50 to 75.
        string second = Do("click m_pauseBtn", "click Panel_Pause/m_replayBtn", "wait 0.5", "events");
        Assert.Contains("CheckPoint video_third source= remark=1", second);
        Assert.Contains("gold: 75", Do("show"));
        Assert.Equal(0, m_Game.Exceptions);
    }

    [Fact]
    public void AchievementsUnlockAnnounceAndCountAsNewSkins()
    {
        Start();
        // Item 7's video meets the watch-video target; the next equip checks achievements.
        Do("click m_skinBtn", "wait 1.5", "click Ball_7/m_Button", "wait 1", "click Panel_ShowItems/m_lookButton", "wait 0.5", "click m_backButton", "wait 2");
        // The first queued unlock shown is item 14.
        string unlocked = Do("click Ball_1/m_Button", "wait 0.5", "show");
        Assert.Contains("image m_ItemsPanel/m_ItemImage: item_14", unlocked);
        // Equipping from the unlock panel wears ball 14 and moves the panel on to item 15.
        string next = Do("click m_ItemsPanel/m_BtnLayer/m_equipBtn", "wait 0.5", "show", "prefs");
        Assert.Contains("image m_ItemsPanel/m_ItemImage: item_15", next);
        Assert.Contains("Save_ID_PlayerSkin = 14", next);
        Assert.DoesNotContain("Panel_GetItems", Do("click m_backBtn", "wait 0.5", "show"));
        string home = Do("click m_closeBtn", "wait 1", "show");
        Assert.Contains("image m_FaceSkin: ball_14", home);
        Assert.Contains("text m_SkinText: 1", home);

        // Saved progress: the next start shows it and announces the use-skin unlock.
        Start();
        // The unlock queue resumes at item 16 after the restart.
        Assert.Contains("image m_ItemsPanel/m_ItemImage: item_16", Do("show"));
        string ring = Do("click m_backBtn", "click m_skinBtn", "wait 1", "click m_ringBtn", "wait 1.5", "click Ring_32/m_Button", "wait 1", "show");
        Assert.Contains("text m_process: 1/3", ring);
        Assert.Contains("text m_SkinText: 2", Do("click m_backButton", "click m_closeBtn", "wait 1", "show"));

        // The shop button in a run opens the shop; closing it starts the run again.
        string run = Do("click m_startBtn", "wait 1", "show");
        Assert.Contains("text m_SkinText: 2", run);
        Assert.Contains("panel Panel_Skin", Do("click m_shopBtn", "wait 1", "show"));
        string again = Do("click m_closeBtn", "wait 1", "show", "prefs");
        Assert.DoesNotContain("panel Panel_Skin", again);
        Assert.Contains("Save_ID_IsNewDay = 2", again);
        Assert.Equal(0, m_Game.Exceptions);
    }

    // ---- rules ----

    [Fact]
    public void CellStatesAndNewSkinCountFollowTheSavedFlags()
    {
        Start();
        SaveManager save = GameManager.SaveManager;
        ShopDataManager shop = save.shopDataManager;
        // Sets up the scene: balls 2 and 3 owned, ball 3 checked, ball 5 unlocked, ring 32 owned
        // and ball 6 worn. The UI cells and the new-skin count are then refreshed.
        shop.BuySkin(2);
        shop.BuySkin(3);
        shop.SetChecked(3);
        shop.SetUnlock(5);
        shop.BuySkin(32);
        save.ChangePlayerSkin("6");
        UIManager ui = GameManager.UIManager;
        ui.UpdateBallInfo();
        ui.CheckNewSkin();

        BallSkinInfo[] balls = ui.SkinPanel.ballsInfo;
        // Traced per ball. Ball 1 is no longer worn, so it shows nothing. Ball 2 is owned, so it
        // is new. Ball 3 is owned but checked, so it shows nothing. Ball 4 is locked, so it shows
        // the mask. Ball 5 is unlocked, so it is new. Ball 6 is worn.
        Assert.Equal(new[] { "", "m_New", "", "m_Mask", "m_New", "m_WearLayer" }, balls.Take(6).Select(Markers));
        // Owned or unlocked, never equipped: balls 2, 5 and ring 32 (effect 45 does not count).
        Assert.Equal(3, ui.InGamePanel.NewSkinNumber);
        Assert.Contains("text m_SkinText: 3", Do("show"));
    }

    [Fact]
    public void EffectPageShowsBuyUntilBoughtThenEquipUntilWorn()
    {
        Start();
        UIManager ui = GameManager.UIManager;
        EffectSkinInfo effects = ui.SkinPanel.effectsInfo;
        Effect_TypePanel acid = effects.type[0];
        effects.CurrentType = ParticleType.Acid;
        acid.ColorBtn = acid.m_Red;
        // Each call refreshes effect index 0 and the page, then reports which of buy and equip are
        // active: unowned gives buy, owned gives equip, and worn gives neither.
        System.Func<string> buttons = () =>
        {
            ui.UpdateEffectInfo(0);
            effects.UpdateShow();
            return (On(effects, "m_buyBtn") ? "buy" : "") + (On(effects, "m_equipBtn") ? "equip" : "");
        };
        Assert.Equal("buy", buttons());
        GameManager.SaveManager.shopDataManager.BuySkin(47);
        Assert.Equal("equip", buttons());
        GameManager.SaveManager.ChangePlayerParticle("47", "Acid", "Red");
        Assert.Equal("", buttons());
        // Only the worn colour's mask is shown.
        Assert.True(acid.m_Red.mask.activeSelf && !acid.m_Green.mask.activeSelf);
    }

    [Fact]
    public void EffectChoiceNamesTheFollowBombAndCommonParticles()
    {
        Start();
        ParticleManager particles = GameManager.ParticleManager;
        // Lists the prefab names of the spawned particles in order.
        System.Func<string[]> spawned = () => ((List<Particle>)Get(particles, "m_Particles")).Select(p => p.prefabName).ToArray();
        particles.Type = ParticleType.Fire;
        particles.Color = ParticleColor.Red;
        particles.ShowParticle();
        particles.ShowFollowEffect(false);
        particles.ShowDieEffect(Vector3.zero);
        // In endless mode the first three perfects in a row use the common effect.
        particles.ShowPassRingGoodEffect(3, Vector3.zero, true);
        particles.ShowPassRingGoodEffect(4, Vector3.zero, true);
        // Count 3 is still among the first three perfects, so it uses the common red effect; count
        // 4 switches to Bomb_Fire_Red.
        Assert.Equal(new[] { "Follow_Fire_Red", "Bomb_Fire_Red", "PassRingCommon_Red", "Bomb_Fire_Red" }, spawned());

        particles.Type = ParticleType.nil;
        particles.ShowParticle();
        particles.ShowFollowEffect(false);
        particles.ShowDieEffect(Vector3.zero);
        particles.ShowPassRingGoodEffect(5, Vector3.zero, false);
        // With the type set to nil, the list holds only two common red pass effects and no follow
        // or bomb names.
        Assert.Equal(new[] { "PassRingCommon_Red", "PassRingCommon_Red" }, spawned());
    }

    [Fact]
    public void UnlockQueueStepsByEquipAndBackThenStartsAfresh()
    {
        Start();
        SaveManager save = GameManager.SaveManager;
        UIManager ui = GameManager.UIManager;
        Panel_GetItems panel = ui.GetItemsPanel;
        // Gives the unlock panel's sprite name, or "closed" when the panel is inactive.
        System.Func<string> shown = () => panel.gameObject.activeSelf ? ((Image)Get(panel, "m_ItemImage")).sprite.name : "closed";
        // Three videos meet ring 32's and ball 14's targets; those unlocks meet ball 15's.
        save.unlockDataManager.ChangeData(UnlockType.watch_video, 3);
        ui.CheckAchievementFinish();
        Assert.Equal("item_32", shown());
        Assert.Equal("Watch 3 videos", ((Text)Get(panel, "m_context")).text);

        panel.GetItems_equip();
        Assert.Equal("32", save.ringSkin);
        Assert.Equal("item_14", shown());
        // Back moves on without wearing, so the player skin stays 1 while item 15 is shown.
        panel.GetItems_Back();
        Assert.Equal("item_15", shown());
        Assert.Equal("1", save.playerSkin);
        // Equipping the last queued item wears ball 15 and closes the panel.
        panel.GetItems_equip();
        Assert.Equal("15", save.playerSkin);
        Assert.Equal("closed", shown());

        // Three unlocks and two skins worn meet ring 33's and ball 16's: a new queue.
        ui.CheckAchievementFinish();
        Assert.Equal("item_33", shown());
        panel.GetItems_Back();
        Assert.Equal("item_16", shown());
        // Backing past the last queued item closes the panel.
        panel.GetItems_Back();
        Assert.Equal("closed", shown());
    }
}
