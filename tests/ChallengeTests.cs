/*
 * Drives the game through the host for challenge levels, the debug and level-maker start flags,
 * the three level conditions, level records, the diagonal reveal of the level list and the level
 * maker's capture. Most tests call Start with optional command-line flags, send host commands
 * through Do (click, wait, tap, pass, endwall, show, prefs, events, capture) and assert on the
 * text Do returns. The condition tests start level 1, replace its condition through Scene.Get and
 * call PlayerManager directly, reading isGameOver and the events. The record, reveal and capture
 * tests build their objects by hand or step frames with Engine.Step. Most played tests end by
 * checking that m_Game counted no exceptions.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 6, 17 and 18: challenge levels, debug start, level maker; and the rules they rest on (level
/// conditions in StageManager, level records, ShowLevels' diagonal reveal, LevelMakerManager.ChekData).
/// </summary>
public class ChallengeTests : Played
{
    [Fact]
    public void ChallengeListLevelPlayAndFinish()
    {
        Start();
        string list = Do("click m_challengeBtn", "wait 1", "show");
        Assert.Contains("text Level_2/m_levelText: 2", list);
        // The list reports three levels in all, none finished yet.
        Assert.Contains("text m_finishLevels: 0/3", list);
        Assert.Contains("image Level_1/m_newImgae: level_new", list);
        Assert.Contains("image Level_1/m_finishImage: level_finish", list);
        string level = Do("click Level_1/m_levelBtn", "wait 1", "show");
        Assert.Contains("text m_describeText: Pass all 6 rings and reach the finish line", level);
        Assert.Contains("text m_idText: 1", level);

        // Six passes, one for each ring the description names, then the end wall; the finish is
        // checked afterwards through the firework and the saved record.
        Do("click m_startBtn", "wait 1", "tap", "pass", "pass", "pass", "pass", "pass", "pass", "endwall", "wait 1");
        Transform effects = (Transform)Scene.Get(GameManager.ParticleManager, "m_EffectLayer");
        // A finished level leaves a firework particle in the effect layer whose first particle
        // system, inactive ones included, is playing.
        Assert.Contains(effects.Cast<Transform>(), t => t.GetComponent<Particle>().type == ParticleType.Firework && t.GetComponentsInChildren<ParticleSystem>(true)[0].isPlaying);
        // Two more seconds bring the game back to the challenge list, with level 1 counted as
        // finished and the new mark moved on to level 2.
        string back = Do("wait 2", "show");
        Assert.Contains("state: Challenge", back);
        Assert.Contains("text m_finishLevels: 1/3", back);
        Assert.DoesNotContain("image Level_1/m_newImgae", back);
        Assert.Contains("image Level_2/m_newImgae: level_new", back);
        // The same record appears below as 2|1|0 for a level that was started but not finished, so
        // here the last field is what the finish changed.
        Assert.Contains("Save_Shop_ID_Level = 1|1|1", Do("prefs"));
        Assert.Equal(1, GameManager.SaveManager.unlockDataManager.GetSaveList(UnlockType.finish_challenges, 0));
        Assert.Contains("CheckPoint challenge_success source= remark=1", Do("events"));
        Assert.Equal(0, m_Game.Exceptions);
    }

    [Fact]
    public void DebugShowsFpsAndLevelStartsStraightIntoIt()
    {
        Start();
        // Without --debug there is no FPS button; with it, the button appears next to one
        // reporting the stub's fixed 720 by 1280 screen.
        Assert.DoesNotContain("gui button: FPS=", Do("show"));
        Start("--debug");
        string debug = Do("show");
        Assert.Contains("gui button: FPS=", debug);
        Assert.Contains("gui button: Screen[720,1280]", debug);

        Start("--level", "2");
        string play = Do("wait 0.5", "tap", "pass", "show");
        // --level starts play at once: the game is already InGame at level 2's time scale, and the
        // opening panel never shows.
        Assert.Contains("state: InGame  timeScale: 0.85", play);
        Assert.DoesNotContain("panel Panel_Open", play);
        Assert.Contains("Save_Shop_ID_Level = 2|1|0", Do("prefs"));
        Assert.Equal(0, m_Game.Exceptions);
    }

    [Fact]
    public void LevelMakerCaptureSavedAsALevelIsPlayable()
    {
        Start("--level-maker", "1");
        string capture = Do("capture");
        // The capture is JSON text; these pieces pin its key spelling and spacing as well as the
        // values taken from level 1.
        Assert.Contains("\"endLine\": 19,", capture);
        Assert.Contains("{ \"ringSizeType\": \"Ring_Middle\", \"position\": { \"x\": 8, \"y\": 1, \"z\": 0 }, \"rotation\": 20,", capture);
        Assert.Contains("\"isMoveVertical\": true", capture);
        Do("wait 1");
        // After the capture, a second of waiting empties the maker's container and leaves the game
        // in play.
        Assert.Equal(0, ((Transform)Scene.Get(LevelMakerManager.Instance, "m_Container")).childCount);
        Assert.Equal(GameState.InGame, GameManager.gameState);

        // Saved as it is, the capture is a playable level (timeScale and the rest have defaults).
        string file = Path.Combine(System.AppContext.BaseDirectory, "Resources", "Data", "Data_9.json");
        File.WriteAllText(file, capture);
        try
        {
            Start("--level", "9");
            Do("wait 0.5", "tap", "pass", "pass", "pass", "pass", "endwall", "wait 3");
            Assert.Contains("CheckPoint challenge_success", Do("events"));
            // A record for level 9 only exists if the captured file was loaded and played.
            Assert.Contains("9|1|", Do("prefs"));
        }
        finally
        {
            File.Delete(file);
        }
        Assert.Equal(0, m_Game.Exceptions);
    }

    // ---- StageManager: the three level conditions ----

    /// <summary>Level 1 started straight away under the given condition; its events cleared.</summary>
    private PlayerManager Level(GameOverTyep type, int num)
    {
        Start("--level", "1");
        // Reading the events here clears them, so a challenge_success that Finished finds later
        // comes only from the test's own moves.
        Do("wait 0.5", "events");
        ((StageDataDetail)Scene.Get(GameManager.StageManager, "m_Data")).condition = new GameOverCondition { type = type, num = num };
        return GameManager.PlayerManager;
    }

    private static Ring Front()
    {
        // The tests call this again before every pass, so each pass goes to whatever ring is first
        // in the array at that moment.
        return ((Ring[])Scene.Get(GameManager.StageManager, "m_Rings"))[0];
    }

    private bool Finished()
    {
        return Do("events").Contains("challenge_success");
    }

    [Fact]
    public void AllPerfectFinishesOnItsStreakAndFailsAtATouch()
    {
        PlayerManager player = Level(GameOverTyep.allPerfect, 2);
        player.PassRing(Front(), PassRingState.perfect);
        Assert.False(GameManager.StageManager.isGameOver);
        player.PassRing(Front(), PassRingState.perfect);
        // With allPerfect and num 2, the second perfect pass meets the condition and ends the
        // level as a success.
        Assert.True(GameManager.StageManager.isGameOver);
        Assert.True(Finished());

        player = Level(GameOverTyep.allPerfect, 2);
        player.PassRing(Front(), PassRingState.perfect);
        // One touch ends an allPerfect level at once, and it ends without success.
        player.TouchRing();
        Assert.True(GameManager.StageManager.isGameOver);
        Assert.False(Finished());
        // A second touch within the slow-motion second: the speed still comes back.
        player.TouchRing();
        // The extra touch has to leave no lasting slow motion: after 1.5 seconds Time.timeScale is
        // back at the stage's own value.
        Do("wait 1.5");
        Assert.Equal(GameManager.StageManager.timeScale, Time.timeScale);
        Assert.Equal(0, m_Game.Exceptions);
    }

    [Fact]
    public void SomePerfectCountsPerfectsAcrossATouch()
    {
        PlayerManager player = Level(GameOverTyep.somePerfect, 2);
        player.PassRing(Front(), PassRingState.perfect);
        player.TouchRing();
        // Under somePerfect the touch does not end the level, and a tootout pass does not add to
        // the count, which stays at 1 of 2.
        player.PassRing(Front(), PassRingState.tootout);
        Assert.False(GameManager.StageManager.isGameOver);
        // The second perfect brings the count to 2, which ends the level as a success.
        player.PassRing(Front(), PassRingState.perfect);
        Assert.True(GameManager.StageManager.isGameOver);
        Assert.True(Finished());
        Assert.Equal(0, m_Game.Exceptions);
    }

    [Fact]
    public void AGrazeOnAnAbandonedRingLeavesTheNextPassPerfect()
    {
        Level(GameOverTyep.somePerfect, 5);
        GameObject ball = GameManager.PlayerManager.player.gameObject;
        Ring[] rings = (Ring[])Scene.Get(GameManager.StageManager, "m_Rings");
        System.Action<Ring, string> enter = (ring, trigger) => ball.SendMessage("OnTriggerEnter2D", ((ColliderTrigger)Scene.Get(ring, trigger)).GetComponent<Collider2D>());
        Do("tap", "graze");
        // Ring 0 is entered only at its top and then left for ring 1, whose top-to-bottom pass is
        // counted as the one perfect.
        enter(rings[0], "m_TriggerTop");
        enter(rings[1], "m_TriggerTop");
        enter(rings[1], "m_TriggerBottom");
        Assert.Equal(1, Scene.Get(GameManager.StageManager, "m_TotalPerfectNum"));
        // A graze on the new ring still counts.
        enter(rings[2], "m_TriggerTop");
        // A hit on ring 3's left side before its top-to-bottom pass keeps that pass from counting
        // as perfect, so the total stays at 1.
        ball.SendMessage("OnCollisionEnter2D", new Collision2D(((ColliderTrigger)Scene.Get(rings[3], "m_Collider_Left")).GetComponent<Collider2D>()));
        enter(rings[3], "m_TriggerTop");
        enter(rings[3], "m_TriggerBottom");
        Assert.Equal(1, Scene.Get(GameManager.StageManager, "m_TotalPerfectNum"));
    }

    [Fact]
    public void EndWallFinishesCommonAndFailsAnUnmetCondition()
    {
        PlayerManager player = Level(GameOverTyep.common, 1);
        // Under common with num 1, a touch after a perfect pass still leaves the level running,
        // and only the right wall finishes it.
        player.PassRing(Front(), PassRingState.perfect);
        player.TouchRing();
        Assert.False(GameManager.StageManager.isGameOver);
        player.TouchRightWall();
        Assert.True(Finished());

        foreach (GameOverTyep type in new[] { GameOverTyep.allPerfect, GameOverTyep.somePerfect })
        {
            // Num 9 cannot be met with one perfect pass, so reaching the right wall ends both
            // conditions as failures.
            player = Level(type, 9);
            player.PassRing(Front(), PassRingState.perfect);
            player.TouchRightWall();
            Assert.True(GameManager.StageManager.isGameOver);
            Assert.False(Finished());
        }
        Assert.Equal(0, m_Game.Exceptions);
    }

    // ---- ShopDataManager: level records ----

    private static ShopDataManager Records()
    {
        // A fresh manager that runs OnAwake reads back what the previous one stored; the tests
        // build a new one this way to check that records survive a reload.
        ShopDataManager shop = new ShopDataManager();
        shop.OnAwake();
        return shop;
    }

    [Fact]
    public void PlaysCountPerLevelSurviveReloadAndStopAtFiftyLevels()
    {
        ShopDataManager shop = Records();
        shop.AddLevelPlayTimes(1);
        shop.AddLevelPlayTimes(2);
        shop.AddLevelPlayTimes(1);
        shop = Records();
        Assert.Equal(2, shop.CheckLevelIsPlayed(1));
        Assert.Equal(1, shop.CheckLevelIsPlayed(2));
        Assert.Equal(0, shop.CheckLevelIsPlayed(3));
        Assert.False(shop.CheckLevelIsFinish(1));

        // Levels 1 and 2 already have records, and this loop adds 3 to 51, which is 51 levels in
        // all: level 50 is still recorded but the 51st gets no record.
        for (int id = 3; id <= 51; id++)
        {
            shop.AddLevelPlayTimes(id);
        }
        Assert.Equal(1, shop.CheckLevelIsPlayed(50));
        Assert.Equal(0, shop.CheckLevelIsPlayed(51));
    }

    [Fact]
    public void FinishMarksTheRecordOrAddsOneFinishedPlay()
    {
        ShopDataManager shop = Records();
        shop.AddLevelPlayTimes(1);
        shop.AddLevelPlayTimes(1);
        // Finishing an already played level keeps its count of 2 and marks it finished; finishing
        // an unplayed level 2 adds a record with one play, already finished.
        shop.FinishLevel(1);
        shop.FinishLevel(2);
        shop = Records();
        Assert.True(shop.CheckLevelIsFinish(1));
        Assert.Equal(2, shop.CheckLevelIsPlayed(1));
        Assert.True(shop.CheckLevelIsFinish(2));
        Assert.Equal(1, shop.CheckLevelIsPlayed(2));
        Assert.False(shop.CheckLevelIsFinish(3));
    }

    // ---- ShowLevels: diagonal reveal ----

    [Fact]
    public void ShowLevelsRevealsOneDiagonalPerStep()
    {
        GameObject go = new GameObject("List", typeof(RectTransform));
        // The object stays inactive while the fields and cells are set, so the component only
        // starts once everything it reads is in place.
        go.SetActive(false);
        ShowLevels show = go.AddComponent<ShowLevels>();
        show.LevelObject = new List<GameObject>();
        show.LineSpace = 100;
        show.ColumnSpace = 150;
        for (int i = 0; i < 7; i++)
        {
            GameObject cell = new GameObject("Cell_" + i, typeof(RectTransform));
            cell.transform.SetParent(go.transform, false);
            show.LevelObject.Add(cell);
        }
        go.SetActive(true);

        // 7 cells in 3 columns: rows 0 1 2 / 3 4 5 / 6; each step shows one row+column diagonal.
        int[][] steps = { new[] { 0 }, new[] { 1, 3 }, new[] { 2, 4, 6 }, new[] { 5 } };
        // Two rounds check that ShowStart after Hide replays the reveal from nothing.
        for (int round = 0; round < 2; round++)
        {
            show.ShowStart();
            List<int> shown = new List<int>();
            foreach (int[] step in steps)
            {
                shown.AddRange(step);
                // One frame after each step its cells are visible and no others; six more frames
                // then pass before the next frame must add the next diagonal.
                Engine.Step();
                Assert.Equal(shown.OrderBy(i => i), Enumerable.Range(0, 7).Where(i => show.LevelObject[i].activeSelf));
                for (int f = 0; f < 6; f++)
                {
                    Engine.Step();
                }
            }
            // Cell 4, at row 1 column 1, and cell 6, at row 2 column 0, are 100 apart in x per
            // column (the LineSpace) and 150 apart in y per row (the ColumnSpace).
            Assert.Equal(new Vector3(218, -277, 0), show.LevelObject[4].transform.localPosition);
            Assert.Equal(new Vector3(118, -427, 0), show.LevelObject[6].transform.localPosition);
            show.Hide();
            Assert.DoesNotContain(show.LevelObject, c => c.activeSelf);
        }

        // 9 cells in 4 columns: the last diagonal step shows cell 7, at row 1 column 3.
        show.Column = 4;
        show.LevelObject.Add(new GameObject("Cell_7", typeof(RectTransform)));
        show.LevelObject.Add(new GameObject("Cell_8", typeof(RectTransform)));
        show.Hide();
        show.ShowStart();
        // With 4 columns the diagonals run from row+column 0 to 4, five steps at seven frames
        // apiece, or 35 frames; 60 frames leave room to spare.
        for (int f = 0; f < 60; f++)
        {
            Engine.Step();
        }
        Assert.All(show.LevelObject, c => Assert.True(c.activeSelf));
    }

    // ---- LevelMakerManager.ChekData ----

    [Fact]
    public void ChekDataCapturesEachRingLocalToTheContainerInChildOrder()
    {
        Start();
        GameObject go = new GameObject("Maker");
        go.SetActive(false);
        LevelMakerManager maker = go.AddComponent<LevelMakerManager>();
        Transform container = new GameObject("Container").transform;
        container.SetParent(go.transform, false);
        // The container's offset of (100, 5) checks that captured positions are local to the
        // container, not world positions.
        container.localPosition = new Vector3(100, 5, 0);
        Scene.Set(maker, "m_Container", container);
        string[] sizes = { "Ring_Big", "Ring_Small", "Ring_Middle" };
        for (int i = 0; i < sizes.Length; i++)
        {
            // Each ring is instantiated into the container in turn, so child order matches the
            // sizes array and the capture must follow it.
            Transform ring = Object.Instantiate(Scene.BuildRing(sizes[i]).transform, container);
            ring.localPosition = new Vector3(3 * i, -1, 0);
            ring.localRotation = Quaternion.Euler(0, 0, -30 * i);
        }
        Ring rotating = container.GetChild(2).GetComponent<Ring>();
        rotating.moveAction_stay = false;
        rotating.moveAction_rotate = true;
        rotating.rotateSpeed = 1.5f;
        container.GetChild(2).GetComponent<RingDirection>().moveHeight = 3;

        StageRingDetail[] rings = maker.ChekData();
        Assert.Equal(sizes, rings.Select(r => r.ringSizeType));
        Assert.Equal(new Vector3(6, -1, 0), rings[2].position);
        // Ring 2's local rotation of -60 degrees is reported as 300, an angle within 0 to 360.
        Assert.Equal(300, rings[2].rotation, 3);
        Assert.True(rings[0].isStay && !rings[0].isRotate);
        Assert.True(!rings[2].isStay && rings[2].isRotate);
        Assert.Equal(1.5f, rings[2].rotateSpeed);
        // moveHeight is read from the ring's RingDirection component, not from Ring.
        Assert.Equal(3, rings[2].moveHeight);
    }
}
