/*
 * Wires the open screen's buttons and moves from that screen to the challenge list, the skin shop
 * or a new endless game. OpenOpenPanel refreshes the screen from saved settings and scores each
 * time it appears, then checks achievements and recounts new skins, so the badge and any unlock
 * popups are current.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

// UIManager之UI打开界面
public partial class UIManager : MonoBehaviour
{
    private void CreateOpenPanel()
    {
        // 按钮事件
        m_OpenPanel.Open_MusicControl = () =>
        {
            MusicControl();
        };
        m_OpenPanel.Open_OnClickLeaderboard = () =>
        {
            OnClickLeaderboard();
        };
        m_OpenPanel.Open_OnClickNoAds = () =>
        {
            OnClickNoAds();
        };
        m_OpenPanel.Open_Share = () =>
        {
            Share();
        };
        m_OpenPanel.Open_ShowChallengePanel = () =>
        {
            ShowChallengePanel();
        };
        m_OpenPanel.Open_ShowSkinPanel = () =>
        {
			ShowSkinPanel();
        };
        m_OpenPanel.Open_StartGame = () =>
        {
            StartGame();
        };
        m_OpenPanel.Open_VibrationControl = () =>
        {
            VibrationControl();
        };
    }

    public void OpenOpenPanel()	// 打开主界面
    {
        GameManager.gameState = GameState.Open;
        
        // 图片头像更改
        m_OpenPanel.FaceSkin = GameManager.PlayerManager.GetPlayerSprite((int.Parse(m_SaveManager.playerSkin) - 1).ToString()).sprite;
        // Restores normal time after a pause, which set timeScale to 0.
        Time.timeScale = 1;
        // 获取最高分数
        m_OpenPanel.bestScores = m_SaveManager.scoreTop;
        m_OpenPanel.lastScores = m_SaveManager.scoreLast;

        m_OpenPanel.isMute = m_SaveManager.isMute;
        m_OpenPanel.isShakeMobile = m_SaveManager.isShake;
        GameManager.soundManager.isMute = m_SaveManager.isMute;
        GameManager.soundManager.PlayGameBackgroundMusic();
        m_OpenPanel.Show();
        Debug.Log("时间缩放：" + Time.timeScale);
        CheckAchievementFinish();
        CheckNewSkin();
    }

    /// <summary>
    /// Sets the Challenge state before building the list, and OpenChallengePanel rereads every
    /// level's progress.
    /// </summary>
    public void ShowChallengePanel()	// 打开挑战界面
    {
		GameManager.gameState = GameState.Challenge;
		m_OpenPanel.Hide();
		OpenChallengePanel();
		GameManager.soundManager.PlayClickSound();
    }

    public void ShowSkinPanel()	// 显示皮肤选择面板
    {
		GameManager.gameState = GameState.Shop;
		// 上传皮肤点击
		MobileManager.CheckPoint("shop_click", string.Empty, string.Empty, string.Empty);
		m_OpenPanel.Hide();
		OpenSkinPanel();
		GameManager.soundManager.PlayClickSound();
    }

    /// <summary>
    /// Endless start: IsUnlimit gets true and StartGame runs with no level id.
    /// </summary>
    public void StartGame() // 开始游戏
    {
        // 关闭主界面
        m_OpenPanel.Hide();
        // 打开游戏内界面UI显示
        OpenInGamePanel();
	    m_InGamePanel.IsUnlimit(true);
        // 开始游戏
        GameManager.StageManager.StartGame();
        GameManager.soundManager.PlayClickSound();
    }
}
