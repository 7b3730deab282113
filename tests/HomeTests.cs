/*
 * Drives the game through the host's typed commands and checks the home screen, the settings
 * toggles and the labels that depend on the language. Each test calls Start, which makes a new
 * game writing to a new output buffer. Do then clears that buffer, runs command lines and returns
 * what they printed. A second Start in the same test reads the prefs the first game wrote, so it
 * checks what survives a restart. The first two tests also assert that no exception was counted.
 */
using System;
using Xunit;

/// <summary>Jobs 1, 12 and 16: start to the home screen, settings, language.</summary>
public class HomeTests : Played
{
    [Fact]
    public void FirstStartShowsHomeAndSecondStartKeepsIt()
    {
        Start();
        string home = Do("show");
        Assert.Contains("panel Panel_Open", home);
        Assert.Contains("text m_bestText: Best:0", home);
        Assert.Contains("text m_lastText: Last:0", home);
        Assert.Contains("image m_FaceSkin: ball_1", home);
        Assert.Contains("shown m_musicOn", home);
        Assert.Contains("shown m_vibrationOn", home);
        Assert.Contains("text m_SkinText: 0", home);
        Assert.Contains("sound music_game (loop)", home);
        // This is its own Do call, so the output holds only the prefs and none of the show text
        // above.
        Assert.Contains("Save_Shop_ID_Skin = 45|1|0|0,31|1|0|1,1|1|0|1", Do("prefs"));

        Start();
        // The skin count written on the first start is read back after the restart.
        Assert.Contains("Save_ID_SkinCount = 3", Do("prefs"));
        Assert.Equal(0, m_Game.Exceptions);
    }

    [Fact]
    public void SettingsToggleMarkersMuteAndAreSaved()
    {
        Start();
        // Both buttons are clicked once before show prints, so each setting goes from on to off.
        string after = Do("click m_musicBtn", "click m_vibrationBtn", "show");
        Assert.DoesNotContain("shown m_musicOn", after);
        Assert.DoesNotContain("shown m_vibrationOn", after);
        Assert.Contains("sound music_game (loop) (muted)", after);
        Assert.Contains("sound 按钮 (muted)", after);

        Start();
        string second = Do("show");
        Assert.DoesNotContain("shown m_musicOn", second);
        Assert.DoesNotContain("shown m_vibrationOn", second);
        Assert.Contains("(muted)", second);

        // A looping play on a shot back in the pool (inactive) must bring it back.
        UnityEngine.AudioClip jump = UnityEngine.Resources.Load<UnityEngine.AudioClip>("Sounds/Jump");
        MeldeZa.SoundShot shot = MeldeZa.SoundManager.GetInstance().Play(jump);
        // Waiting a second lets the first, non-looping play end, so the shot is back in the pool
        // when it is replayed.
        Do("wait 1");
        shot.Play(jump, -1);
        Assert.Contains("sound Jump (loop)", Do("show"));
        Assert.Equal(0, m_Game.Exceptions);
    }

    [Fact]
    public void LabelsFollowTheSystemLanguage()
    {
        // The old LANG is restored in finally, so a failing assertion does not leave the language
        // changed for later tests.
        string old = Environment.GetEnvironmentVariable("LANG");
        try
        {
            Environment.SetEnvironmentVariable("LANG", "zh_CN.UTF-8");
            Start();
            Assert.Contains("text m_bestText: 最高分:0", Do("show"));
            // An unknown key comes back unchanged as its own label.
            Assert.Equal("no_such_key", LanguageMananger.Get("no_such_key"));

            Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
            // A new Start reads the changed LANG again.
            Start();
            Assert.Contains("text m_bestText: Best:0", Do("show"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("LANG", old);
        }
    }
}
