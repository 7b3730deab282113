/*
 * Shared helpers: unlock detection and new-skin counting over both skin lists, sound and vibration
 * toggles, the leaderboard, sharing, the no-ads purchase, and the end of a challenge, whether
 * failed or finished. CheckAchievementFinish writes into the achievement lists that the get-items
 * handlers in CreatePanel walk through. Both it and CheckNewSkin refresh the items' owned flags
 * from the shop data first.
 */
using UnityEngine;
using DG.Tweening;


// UIManager之其他

public partial class UIManager : MonoBehaviour {
    //检查可解锁的皮肤
    public void CheckAchievementFinish()
    {
        
        // Each item not yet bought or unlocked whose condition isLock reports as met is queued
        // with its formatted condition text and marked unlocked, so a later call does not queue it
        // again.
        foreach (RingSkinInfo ring in m_SkinPanel.ringsInfo)
        {
            ring.m_IsBought = m_shopDataManager.CheckIsBought(ring.m_Detail.id);
            ring.m_IsUnLocked = m_shopDataManager.CheckIsUnlock(ring.m_Detail.id);
            if (!ring.m_IsBought && !ring.m_IsUnLocked && m_SaveManager.unlockDataManager.isLock(ring.m_Detail.unlockType,ring.m_Detail.unlockLevel))
            {
                m_AchievementListId.Add(ring.m_Detail.id);
                // The localized condition is a format string filled with the required amount; e.g.
                // a template holding {0} with 50 produces the text with 50 in its place.
                var context = string.Format(LanguageMananger.Get(ring.m_Detail.unlockCondition),m_SaveManager.unlockDataManager.GetDataList(ring.m_Detail.unlockType,ring.m_Detail.unlockLevel).ToString());
                m_AchievementListContext.Add(context);
                m_SaveManager.unlockDataManager.CheckUnlockSkinCount();
                m_shopDataManager.SetUnlock(ring.m_Detail.id);
            }
            // Progress percent is logged for every ring, unlocked or not.
            int percent =
                m_SaveManager.unlockDataManager.AchievementPercent(ring.m_Detail.unlockType, ring.m_Detail.unlockLevel);
            MobileManager.CheckPoint("achievement_level", ring.m_Detail.id.ToString(), percent.ToString(), string.Empty);
        }
        
        foreach (BallSkinInfo ball in m_SkinPanel.ballsInfo)
        {
            ball.m_IsBought = m_shopDataManager.CheckIsBought(ball.m_Detail.id);
            ball.m_IsUnLocked = m_shopDataManager.CheckIsUnlock(ball.m_Detail.id);
            if (!ball.m_IsBought && !ball.m_IsUnLocked && m_SaveManager.unlockDataManager.isLock(ball.m_Detail.unlockType,ball.m_Detail.unlockLevel))
            {
                m_AchievementListId.Add(ball.m_Detail.id);
                var context = string.Format(LanguageMananger.Get(ball.m_Detail.unlockCondition), m_SaveManager.unlockDataManager.GetDataList(ball.m_Detail.unlockType,ball.m_Detail.unlockLevel).ToString());
                m_AchievementListContext.Add(context);
                m_SaveManager.unlockDataManager.CheckUnlockSkinCount();
                m_shopDataManager.SetUnlock(ball.m_Detail.id);
            }
            int percent = m_SaveManager.unlockDataManager.AchievementPercent(ball.m_Detail.unlockType,ball.m_Detail.unlockLevel);
            MobileManager.CheckPoint("achievement_level", ball.m_Detail.id.ToString(), percent.ToString(), string.Empty);
        }
        
        UpdateBallInfo();
        UpdateRingInfo();
        // A non-empty queue starts the popup sequence at its first entry; the back and equip
        // handlers show the rest.
        if (m_AchievementListId.Count > 0)
        {
            index_id = 0;
            m_GetItemsPanel.Context = m_AchievementListContext[0];
            m_GetItemsPanel.ShowItem(m_AchievementListId[0]);
        }
    }

    /// <summary>
    /// Counts items that are owned, bought or unlocked, but not yet checked; equipping an item
    /// marks it checked and lowers the count. Example: two bought rings and one unlocked ball, none
    /// of them checked, give 3 on the badges of both panels.
    /// </summary>
    public void CheckNewSkin()  // 检查新皮肤
    {
        int number = 0;
        RingSkinInfo[] _rings = m_SkinPanel.ringsInfo;
        for (int i = 0; i < _rings.Length; i++)
        {
            _rings[i].m_IsBought = m_shopDataManager.CheckIsBought(_rings[i].m_Detail.id);
            _rings[i].m_IsUnLocked = m_shopDataManager.CheckIsUnlock(_rings[i].m_Detail.id);
            _rings[i].m_IsChecked= m_shopDataManager.CheckIsChecked(_rings[i].m_Detail.id);
            if (!_rings[i].m_IsChecked)
            {
                if (_rings[i].m_IsBought || _rings[i].m_IsUnLocked)
                {
                    number += 1;
                }
            }
        }
        
        BallSkinInfo[] _balls = m_SkinPanel.ballsInfo;
        for (int i = 0; i < _balls.Length; i++)
        {
            _balls[i].m_IsBought = m_shopDataManager.CheckIsBought(_balls[i].m_Detail.id);
            _balls[i].m_IsUnLocked = m_shopDataManager.CheckIsUnlock(_balls[i].m_Detail.id);
            _balls[i].m_IsChecked = m_shopDataManager.CheckIsChecked(_balls[i].m_Detail.id);
            if (!_balls[i].m_IsChecked)
            {
                if (_balls[i].m_IsBought || _balls[i].m_IsUnLocked)
                {
                    number += 1;
                }
            }
        }
        m_OpenPanel.NewSkinNumber = number;
        m_InGamePanel.NewSkinNumber = number;
    }

    public void UpdateScore(int currentScores){
        LeaderboardManager.GetInstance().UpdateScore(currentScores);
    }

    /// <summary>
    /// Flips and saves mute, then pushes it to whichever of the open and pause panels is showing; a
    /// hidden panel reads the saved value when it next opens.
    /// </summary>
    public void MusicControl()  // 音乐开关控制
    {
        bool mute = !GameManager.SaveManager.isMute;
        GameManager.SaveManager.ChangeMute(mute);

        if (m_OpenPanel.gameObject.activeInHierarchy)
        {
            m_OpenPanel.isMute = mute;
        }

        if (m_PausePanel.gameObject.activeInHierarchy)
        {
            m_PausePanel.isMute = mute;
        }

        GameManager.soundManager.isMute = mute;
        GameManager.soundManager.PlayClickSound();
    }
    public void VibrationControl()  // 震动开关控制
    {
        // mute here holds the new vibration setting, the inverse of the saved isShake.
        bool mute = !GameManager.SaveManager.isShake;
        GameManager.SaveManager.ChangeShake(mute);

        if (m_OpenPanel.gameObject.activeInHierarchy)
        {
            m_OpenPanel.isShakeMobile = mute;
        }

        if (m_PausePanel.gameObject.activeInHierarchy)
        {
            m_PausePanel.isShakeMobile = mute;
        }

        GameManager.soundManager.PlayClickSound();
    }

    public void OnClickLeaderboard()    // 点击排行榜
    {
        LeaderboardManager.GetInstance().ShowLeaderboard();
        GameManager.soundManager.PlayClickSound();
    }

    /// <summary>
    /// The purchase callback saves no-ads and passes it to MobileManager; the click sound plays at
    /// once, before any purchase result.
    /// </summary>
    public void OnClickNoAds()   // 点击去广告
    {
	    MobileManager.CheckPoint("noads", string.Empty, string.Empty, string.Empty);
        MobileManager.UseRMBBuy("com.evvotix.flappydunk_noads", (string prodect) => {
            Debug.Log("已经购买无广告");
            m_SaveManager.ChangeNoAds(true);
            MobileManager.NoAds(true);
        });
        GameManager.soundManager.PlayClickSound();
    }

    public void Share() // 点击分享
    {
        LeaderboardManager.GetInstance().Share();
         Debug.Log("分享");
            GameManager.soundManager.PlayClickSound();
    }     
	/// <summary>
	/// 重新挑战返回选关界面
	/// </summary>
	public void ReturnToLevel()
	{
		// A failed challenge counts as a play and shows an interstitial every third play, as in
		// ChangeToFailPanel.
		MobileManager.CheckPoint("challenge_fail", string.Empty, m_LevelPanel.id.ToString(), string.Empty);
        m_SaveManager.ChangePlayTimes();
        Debug.Log("失败次数：" + GameManager.SaveManager.PlayTimes);
		if(GameManager.SaveManager.PlayTimes % 3 == 0) {
			MobileManager.ShowInterstitial(m_SaveManager.isNoAds);
		}
		// 游戏内界面关闭
		m_InGamePanel.Hide();
		m_ChallengePanel.Reset = false;
		// OpenOpenPanel restores the time scale, settings and music and runs the unlock checks.
		// The open panel is hidden right after so the challenge list shows instead. The state is
		// set last because OpenOpenPanel set it to Open.
		OpenOpenPanel();
		m_OpenPanel.Hide();
		OpenChallengePanel();
		GameManager.gameState = GameState.Challenge;
    }

	/// <summary>
	/// Finishs the level.
	/// </summary>
	public void FinishLevel()
	{
		Debug.Log("完成关卡：" + m_LevelPanel.id);
		// Recorded under the level panel's id, which still holds the level chosen in ClickStart.
		GameManager.SaveManager.shopDataManager.FinishLevel(m_LevelPanel.id);
		MobileManager.CheckPoint("challenge_success", string.Empty, m_LevelPanel.id.ToString(), string.Empty);
	}
}
