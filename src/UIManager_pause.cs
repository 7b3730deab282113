/*
 * Pauses and resumes a run, reusing the pause panel's StopTime to hold first the pause timestamp
 * and then the paused seconds plus 3.
 */
using UnityEngine;
using DG.Tweening;

// UIManager之游戏暂停界面

public partial class UIManager : MonoBehaviour
{
    public void OpenPausePanel()    // 游戏暂停
    {
        m_PausePanel.StopTime = Time.realtimeSinceStartup;
        m_PausePanel.isMute = m_SaveManager.isMute;
        m_PausePanel.isShakeMobile = m_SaveManager.isShake;
        GameManager.soundManager.isMute = m_SaveManager.isMute;
        m_PausePanel.OpenPanel();
        
    }

    public void ReturnToGame()  // 返回游戏
    {
        GameManager.gameState = GameState.InGame;
        // Example: paused at 100 s and resumed at 110 s gives 10 + 3 = 13, which ChangeToFailPanel
        // subtracts from play time.
        m_PausePanel.StopTime = Time.realtimeSinceStartup - m_PausePanel.StopTime + 3;
        m_InGamePanel.TimeDown.gameObject.SetActive(true);

        GameManager.soundManager.PlayClickSound();
        m_PausePanel.ClosePanel();
    }
}
