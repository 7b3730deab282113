/*
 * Drives the game through scripted commands and checks the event log, saved prefs and save state
 * produced by billing, daily login, notifications, leaderboard, sharing and store calls. Each
 * in-process test calls Start, then feeds commands to Do and searches the returned text with
 * Assert.Contains; several end by checking that m_Game counted no exceptions. The iOS test instead
 * launches Host.dll as a child process on the same data folder and reads its error stream.
 */
using System;
using System.Diagnostics;
using System.IO;
using Stubs;
using UnityEngine;
using Xunit;

/// <summary>Jobs 9, 13, 14, 15, 19 and 20: the platform services through their stand-ins.</summary>
public class ServicesTests : Played
{
    [Fact]
    public void BillingAnswersUnpaidUnlessATestApproves()
    {
        Start();
        Do("click m_skinBtn", "wait 1", "click m_coinBtn", "wait 1", "click coin_pack_2/m_buy", "wait 1", "click m_closeBtn", "wait 1",
            "click m_noAdsBtn", "wait 1");
        string events = Do("events");
        Assert.Contains("billing: Payment coin_pack_2 -> PaymentFail", events);
        Assert.DoesNotContain("PaymentSuccess", events);
        Assert.Equal(0, GameManager.SaveManager.gold);
        Assert.False(GameManager.SaveManager.isNoAds);

        // Setting this static flag makes the same click sequence succeed: coin_pack_2 then adds
        // 250 to the zero balance, and the no-ads purchase is saved as 1.
        AndroidService.ApprovePaymentsForTests = true;
        Do("click m_skinBtn", "wait 1", "click m_coinBtn", "wait 1", "click coin_pack_2/m_buy", "wait 1", "click m_closeBtn", "wait 1",
            "click m_noAdsBtn", "wait 1");
        Assert.Equal(250, GameManager.SaveManager.gold);
        Assert.Contains("Save_ID_NoAds = 1", Do("prefs"));
        Assert.Contains("ads: no-ads on", Do("events"));
        Assert.Equal(0, m_Game.Exceptions);
    }

    [Fact]
    public void LoginDaysCountFromTheSavedTimeAndNotificationsPay()
    {
        Start();
        Assert.Contains("push: GetPushText", Do("events"));
        Do("notify");
        // Advances one frame at a time, up to 60 frames, until the notification's gold arrives, so
        // the test does not depend on exactly when delivery happens.
        for (int i = 0; i < 60 && GameManager.SaveManager.gold == 0; i++)
        {
            Do("frames 1");
        }
        string reward = Do("frames 6", "show");
        Assert.Contains("gold: 25", reward);
        Assert.Contains("text m_CoinText: x25", reward);
        // The saved login value is a time followed by two counters. Moving the time back 30 hours
        // and the play day back one makes the next Start count a new day: both counters go from 3
        // to 4 and the new-day flag drops from 2 to 0.
        PlayerPrefs.SetString("Save_ID_LastLoginTimes", DateTime.Now.AddHours(-30) + ",3,3");
        PlayerPrefs.SetString("Save_ID_LastPlayDay", DateTime.Now.AddDays(-1).ToShortDateString());
        PlayerPrefs.SetInt("Save_ID_IsNewDay", 2);
        PlayerPrefs.Save();
        Start();
        string prefs = Do("prefs");
        Assert.Contains(",4,4", prefs);
        Assert.Contains("Save_ID_IsNewDay = 0", prefs);

        // At 50 hours back the first counter still rises, from 4 to 5, but the second restarts at
        // 1.
        PlayerPrefs.SetString("Save_ID_LastLoginTimes", DateTime.Now.AddHours(-50) + ",4,4");
        PlayerPrefs.Save();
        Start();
        Assert.Contains(",5,1", Do("prefs"));

        Assert.Equal(0, m_Game.Exceptions);
    }

    [Fact]
    public void LeaderboardSignsInAndUploadsThenShowsTheBoard()
    {
        Start();
        // Seeds a top score of 12 so that the first leaderboard click, once signed in, has a score
        // to report.
        GameManager.SaveManager.ChangeScoreTop(12);
        string first = Do("click m_leaderboardBtn", "events");
        Assert.Contains("playgames: signed in", first);
        Assert.Contains("ReportScore 12", first);
        // A run's score reaches the board while signed in.
        Do("click m_startBtn", "wait 1", "tap", "pass", "pass", "pass", "pass", "pass", "land", "wait 8", "click Panel_Fail/m_mainBtn", "wait 1");
        Assert.Contains("ShowLeaderboardUI YOUR_LEADERBOARD_ID: Local Player 20", Do("click m_leaderboardBtn", "events"));
    }

    [Fact]
    public void ShareButtonsShareTheLink()
    {
        Start();
        string shared = Do("click m_shareBtn", "events");
        Assert.Contains("facebook: ShareLink https://share.example/game-page ", shared);
        Assert.Contains("-> shared", shared);
        Do("click m_startBtn", "wait 1", "tap", "pass", "land", "wait 3", "click m_continueBtn", "wait 1", "land", "wait 12");
        Assert.Contains("-> shared", Do("click Panel_Fail/m_shareBtn", "events"));
        Assert.Equal(0, m_Game.Exceptions);
    }

    [Fact]
    public void PayMenuCallsCanvasPayWhichAnswersUnpaid()
    {
        Start();
        string output = Do("fbpay coin_pack_1", "show", "events");
        Assert.Contains("gui field: coin_pack_1", output);
        Assert.Contains("gui button: Call Pay", output);
        Assert.Contains("facebook: Canvas.Pay coin_pack_1 purchaseitem x1 -> cancelled", output);
    }

    [Fact]
    public void IOSPurchaseReachesTheStoreBridge()
    {
        // All three streams are redirected; standard output is drained before standard error is
        // read, and only standard error is checked.
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true
        };
        // Passes this test's data folder to the child through the same GAME_DATA_DIR variable.
        start.Environment["GAME_DATA_DIR"] = m_Dir;
        using (Process host = Process.Start(start))
        {
            host.StandardInput.WriteLine("iosbuy unknown.product");
            // Sending quit lets the host end by itself, so both ReadToEnd calls return and the
            // exit code can be checked as 0.
            host.StandardInput.WriteLine("quit");
            host.StandardOutput.ReadToEnd();
            string errors = host.StandardError.ReadToEnd();
            host.WaitForExit();
            // The bridge is asked for the product list; a product the game does not know is not bought.
            Assert.Contains("ios_store: RequstProductInfo 1\t2\t3", errors);
            Assert.DoesNotContain("BuyProduct", errors);
            Assert.Equal(0, host.ExitCode);
        }
    }
}
