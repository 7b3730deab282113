/*
 * Drives the challenge flow: the level list refreshed from saved progress, the level detail panel,
 * starting a challenge run, the in-game panel and pausing. OpenChallengePanel rewires every level
 * button each time it runs. ClickStart hides the menus before starting the stage with the chosen
 * level id.
 */
using UnityEngine;
public partial class UIManager : MonoBehaviour {
	// 打开挑战界面
	public void OpenChallengePanel(){
		GameManager.soundManager.PlayClickSound();
		Debug.Log("返回挑战");
		var length = m_ChallengePanel.levels.Length;
		var finishItemNum = 0;
		// Reads element 0, so levels must not be empty.
		Debug.Log(m_ChallengePanel.levels[0].gameObject.activeInHierarchy);
		for(int iNum = 0; iNum < length; ++iNum) {
			LevelInfo m_level = m_ChallengePanel.levels[iNum];
			m_level.isFinish = GameManager.SaveManager.shopDataManager.CheckLevelIsFinish(m_level.id);
			if (m_level.isFinish)
			{
				finishItemNum += 1;
			}
			m_level.playTimes = GameManager.SaveManager.shopDataManager.CheckLevelIsPlayed(m_level.id);
			m_level.UpdateInfo();
			// m_level is declared inside the loop, so each handler keeps its own level.
			m_level.Level_ClickLevelBtn = () => {  // 选择关卡
				m_LevelPanel.id = m_level.id;
				m_LevelPanel.describe = m_level.describe;
				m_LevelPanel.OpenPanel();
				GameManager.soundManager.PlayClickSound();
			};
		}
		m_ChallengePanel.CoinText = GameManager.SaveManager.gold;
		// Shows the number of finished levels; e.g. with 3 of 10 finished it shows 3.
		m_ChallengePanel.LevelText = finishItemNum;
		m_ChallengePanel.OpenPanel();
	}

	// 关闭挑战界面
	public void CloseChallenge(){
		m_ChallengePanel.ClosePanel();
		GameManager.soundManager.PlayClickSound();
	}

	// 返回按钮
	public void ClickBack(){
		m_LevelPanel.ClosePanel();
		GameManager.soundManager.PlayClickSound();
	}

	// 开始挑战关卡
	public void ClickStart(){
		Debug.Log("----------2");
		m_LevelPanel.IsStart = false;
		m_LevelPanel.ClosePanel();
		ChallengePanel.Hide();
		// 关闭主界面
		m_OpenPanel.Hide();
		// 打开游戏内界面UI显示
		OpenInGamePanel();
		// false marks a challenge run; endless starts pass true.
		m_InGamePanel.IsUnlimit(false);
        // 开始游戏
        GameManager.StageManager.StartGame(m_LevelPanel.id);
		GameManager.soundManager.PlayClickSound();
		MobileManager.CheckPoint("challenge_start", string.Empty, m_LevelPanel.id.ToString(), string.Empty);
	}

	// 游戏内界面
	public void OpenInGamePanel()
	{
		InGamePanel.Show();
		m_InGamePanel.Score = 0;
		m_InGamePanel.Coin = m_SaveManager.gold;
		Debug.Log("----------1");
		
	}

	//点击游戏内暂停
	public void OnClickPause(){
		// A pause after game over is ignored.
		if(GameManager.StageManager.isGameOver){
			return;
		}
		MobileManager.ShowInterstitial(m_SaveManager.isNoAds);
		// 游戏状态(同暂停)
		GameManager.gameState = GameState.Pause;
		// Freezes scaled time so gameplay stops; OpenOpenPanel sets it back to 1.
		Time.timeScale = 0f;

        OpenPausePanel();
		GameManager.soundManager.PlayClickSound();
	}
}
