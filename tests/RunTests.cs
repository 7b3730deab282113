/*
 * Plays whole runs through the host's commands and checks the state, panels, texts, prefs and
 * events log that they print. The commands are start, tap, pass, graze, land, wait, clicks and
 * video results. Each test keeps one game across several runs, so play counts and the best score
 * carry over from one run to the next. The waits are sized to let countdowns and panel changes
 * finish before show is run. Every test ends by asserting that no exception was counted.
 */
using System.Linq;
using UnityEngine.UI;
using Xunit;
using static Host.Scene;

/// <summary>Jobs 2 to 5: the endless run, revive, game over and pause, through the host's commands.</summary>
public class RunTests : Played
{
    /// <summary>
    /// Asserts that every part appears in the same output.
    /// </summary>
    private static void Has(string output, params string[] parts) => Assert.All(parts, part => Assert.Contains(part, output));

    [Fact]
    public void EndlessRunScoresAndSaves()
    {
        Start();
        Do("click m_startBtn", "wait 1");
        // Five rings, the first ready.
        Ring[] rings = (Ring[])Get(GameManager.StageManager, "m_Rings");
        // At first only the front ring's left collider is active.
        Assert.Equal(new[] { true, false, false, false, false }, rings.Select(r => r.leftColliderTransform.gameObject.activeSelf));

        string jump = Do("tap", "show");
        Assert.DoesNotContain("shown m_tip", jump);
        Has(jump, "sound Jump");
        // Perfect passes score 1 + 1, then 1 + 2, a coin each; a graze ends the streak: 1, no coin.
        Has(Do("pass", "pass", "show"), "text m_scoreText: 5", "text m_coinText: 2", "panel Panel_Combo");
        Has(Do("graze", "pass", "show"), "text m_scoreText: 6", "gold: 2");

        // Two seconds after the fatal landing the scores are not yet saved; one second later they
        // are.
        Assert.DoesNotContain("Save_ID_ScoreTop", Do("land", "wait 2", "prefs"));
        Has(Do("wait 1", "prefs"), "Save_ID_ScoreLast = 6", "Save_ID_ScoreTop = 6");
        Assert.Equal(0, m_Game.Exceptions);
    }

    /// <summary>
    /// The red fill of the revive button, which drops as the revive countdown runs.
    /// </summary>
    private static float ReviveFill() => ((Image)Get(Get(GameManager.UIManager, "m_RevivePanel"), "m_reviveBtn_Red")).fillAmount;

    [Fact]
    public void ReviveOnceByVideoElseReplayOrTimeout()
    {
        Start();
        // Run 1: a skipped video grants nothing, the countdown runs out to game over.
        Has(Do("click m_startBtn", "wait 1", "tap", "pass", "land", "wait 3", "show"), "state: Revive", "panel Panel_Revive");
        float fill = ReviveFill();
        Has(Do("video skipped", "click m_reviveBtn", "wait 0.5", "show", "events"), "state: Revive", "video_revive source= remark=0");
        // The skipped video left the state in Revive, and the fill kept falling from a value
        // already below 1.
        Assert.True(ReviveFill() < fill && fill < 1);
        // Four more seconds let the countdown run out into the fail panel.
        Has(Do("wait 4", "show"), "panel Panel_Fail");

        // Run 2: continue replays.
        string replay = Do("click Panel_Fail/m_replayBtn", "wait 1", "tap", "land", "wait 3", "click m_continueBtn", "wait 1", "show", "prefs");
        // The second run is counted in the saved play times.
        Has(replay, "state: InGame", "Save_ID_PlayTimes = 2");
        Assert.DoesNotContain("panel Panel_Revive", replay);

        // Run 3: a watched video continues from the front ring, score kept, streak reset; no second revive.
        Do("wait 1", "tap", "pass", "land", "wait 3", "video watched", "click m_reviveBtn", "wait 1");
        // Run 3 scored 2 before the revive; with the streak reset, the next perfect pass scores 1
        // + 1, so the score is 4.
        Has(Do("tap", "pass", "show"), "state: InGame", "text m_scoreText: 4");
        Has(Do("land", "wait 3", "show"), "panel Panel_Fail", "text m_currentScoreText: Score:4");
        Assert.Equal(0, m_Game.Exceptions);
    }

    [Fact]
    public void GameOverDoubleCoinsReplayShareHome()
    {
        Start();
        // Two perfect passes score 5 and earn 2 coins; wait 8 runs past the revive countdown to
        // the fail panel.
        string over = Do("click m_startBtn", "wait 1", "tap", "pass", "pass", "land", "wait 8", "show", "events");
        Has(over, "panel Panel_Fail", "text m_currentScoreText: Score:5", "text m_BestScoreText: Best:5", "text m_showCoinText: 2");
        Assert.DoesNotContain("interstitial", over);

        string doubled = Do("click m_doubleCoinBtn", "wait 0.5", "show");
        // Doubling adds the run's 2 coins to gold again, and the button is then hidden.
        Has(doubled, "gold: 4", "text m_showCoinText: 4");
        Assert.DoesNotContain("button m_doubleCoinBtn", doubled);
        Has(Do("click m_shareBtn", "wait 0.5", "events"), "facebook: ShareLink");

        // This run scores 0 and the best stays 5; the double button is not offered.
        string second = Do("click Panel_Fail/m_replayBtn", "wait 1", "tap", "land", "wait 8", "show", "events");
        Has(second, "text m_currentScoreText: Score:0", "text m_BestScoreText: Best:5");
        Assert.DoesNotContain("button m_doubleCoinBtn", second);
        Assert.DoesNotContain("interstitial", second);
        // The third game over in this game shows an interstitial.
        Has(Do("click Panel_Fail/m_replayBtn", "wait 1", "tap", "land", "wait 8", "events"), "ads: interstitial shown");
        // The replay after it adds no play, so it shows none.
        Assert.DoesNotContain("interstitial", Do("click Panel_Fail/m_replayBtn", "wait 1", "tap", "land", "wait 8", "events"));

        Has(Do("click Panel_Fail/m_mainBtn", "wait 1", "show"), "state: Open", "text m_lastText: Last:0");
        Assert.Equal(0, m_Game.Exceptions);
    }

    [Fact]
    public void PauseStopsTimeContinueCountsDown()
    {
        Start();
        Do("click m_startBtn", "wait 1", "tap", "events");
        // Pausing stops time, shows the pause panel with the settings markers on, and shows an
        // interstitial.
        Has(Do("click m_pauseBtn", "show", "events"), "state: Pause  timeScale: 0", "panel Panel_Pause",
            "shown m_musicOn", "shown m_vibrationOn", "ads: interstitial shown");

        // Continue starts a 3-second countdown that ticks on each wait 1 while time stays at 0;
        // then time runs at 0.8 and a perfect pass scores 2.
        Has(Do("click Panel_Pause/m_continueBtn", "show"), "text m_timeDown: 3");
        Has(Do("wait 1", "show"), "text m_timeDown: 2");
        Has(Do("wait 1", "show"), "text m_timeDown: 1", "timeScale: 0  ");
        Has(Do("wait 1", "pass", "show"), "state: InGame  timeScale: 0.8", "text m_scoreText: 2");

        // Replay from pause keeps the game running at 0.8 with the score back at 0.
        Has(Do("click m_pauseBtn", "click Panel_Pause/m_replayBtn", "show"), "state: InGame  timeScale: 0.8", "text m_scoreText: 0");
        Has(Do("click m_pauseBtn", "click Panel_Pause/m_MainBtn", "wait 1", "show"), "state: Open  timeScale: 1");

        Do("click m_startBtn", "wait 1", "tap", "land", "wait 3", "events");
        // In the revive state the pause button shows neither the pause panel nor an interstitial.
        string ended = Do("click m_pauseBtn", "show", "events");
        Has(ended, "state: Revive");
        Assert.DoesNotContain("Panel_Pause", ended);
        Assert.DoesNotContain("interstitial", ended);
        Assert.Equal(0, m_Game.Exceptions);
    }
}
