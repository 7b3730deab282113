/*
 * Builds and wires the game's UI panels and routes their button events into game flow: revive,
 * fail, replay, return to main, purchases and rewarded videos. OnAwake records a start time, and
 * LoadPanel then runs at once and every 0.1 seconds, creating each configured panel once its delay
 * has passed and attaching handlers that call methods in the other parts of this partial class.
 * Handlers read the m_ panel fields at click time, so panels may load in any order, but a panel
 * must exist before another panel's handler touches it. OnStart must run before any purchase,
 * reward or equip path, since those use the cached save and shop managers.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

/// <summary>
/// Selects the wiring branch in CreatePanel and supplies the instance name, for example
/// Panel_Revive.
/// </summary>
public enum PanelType
{
    Open,
    InGame,
    Pause,
    Fail,
    Revive,
    Challenge,
    Level,
    Skin,
    ShowItems,
    GetItems,
    LookVideo,
    Combo
}

// UIManager之UI面板处理
public partial class UIManager : MonoBehaviour, IManager {
    /// <summary>
    /// Prefab instantiated once, directly, outside the delayed panel loading.
    /// </summary>
    [SerializeField] private Panel_BG m_PanelBackground;
    [SerializeField] private Transform m_Panel;
    [SerializeField] private UnityEngine.UI.CanvasScaler m_UICanvasScaler;
    /// <summary>
    /// Load list set in the Inspector; each entry holds a prefab, its type, a delay and a loaded
    /// flag, and after loading its panel slot points at the created instance instead of the prefab.
    /// </summary>
    [SerializeField] private PanelDetail[] m_Panels;
    private Panel_Open m_OpenPanel = null;  // 主界面
    private Panel_Pause m_PausePanel = null;    // 游戏暂停面板
	private Panel_InGame m_InGamePanel = null;  // 游戏内面板
	private Panel_Challenge m_ChallengePanel = null;    // 挑战面板
    private Panel_Skin m_SkinPanel = null;  // 皮肤
	private Panel_Level m_LevelPanel = null;    // 挑战界面
	private Panel_ShowItems m_ShowItemsPanel = null;    // 皮肤选择
	private Panel_Combo m_ComboPanel = null;    // 连击提示
	private Panel_GetItems m_GetItemsPanel = null;  // 解锁移动
	private Panel_LookVideo m_lookVideoPanel = null;    // 观看视频
	private Panel_Fail m_FailPanel = null;  // 游戏失败界面
	private Panel_Revive m_RevivePanel = null;  // 游戏复活界面
	/// <summary>
	/// Reference point for panel delays; LoadPanel measures elapsed real time from it.
	/// </summary>
	private float m_StartTime;  // 开始时间
    private SaveManager m_SaveManager;  // 保存
    private ShopDataManager m_shopDataManager;  // 皮肤数据
	/// <summary>
	/// Position of the entry currently shown from the two achievement lists; CheckAchievementFinish
	/// sets it to 0 and the get-items back and equip handlers advance it.
	/// </summary>
	private int index_id;	// 皮肤解锁，展示界面
	/// <summary>
	/// Parallel to m_AchievementListContext: the same index gives an item id and its condition
	/// text.
	/// </summary>
	private List<int> m_AchievementListId = new List<int>();	// 成就列表id
	private List<string> m_AchievementListContext = new List<string>();	// 成就列表内容
    /// <summary>
    /// Accumulates unscaled seconds between notification checks and is reset to 0 after each check.
    /// </summary>
    public float runTimeNotif = 0; // 显示解锁条件的间隔时间
    /// <summary>
    /// With a value of 1, AndroidManager.CheckNotify runs at most about once per second.
    /// </summary>
    private readonly float ShowAdsNotify = 1f;   // 显示解锁条件的时间频率

    #region 接口属性
    public UnityEngine.UI.CanvasScaler UI
	{
		get { return m_UICanvasScaler; }
	}

	public float referencePixelsPerUnit
	{
		get { return m_UICanvasScaler.referencePixelsPerUnit; }
	}

    /// <summary>
    /// These accessors return null until LoadPanel has created the matching panel.
    /// </summary>
    public Panel_Pause PausePanel
    {
        get{return m_PausePanel;}
    }

    public Panel_InGame InGamePanel
    {
        get{return m_InGamePanel;}
    }

    public Panel_Challenge ChallengePanel
    {
        get{return m_ChallengePanel;}
    }

    public Panel_Skin SkinPanel
    {
        get{return m_SkinPanel;}
    }

    public Panel_Level LevelPanel
    {
        get{return m_LevelPanel;}
    }
    public Panel_ShowItems ShowItemsPanel
    {
        get{return m_ShowItemsPanel;}
    }
    public Panel_Combo ComboPanel
    {
        get{return m_ComboPanel;}
    }

    public Panel_GetItems GetItemsPanel
    {
        get{return m_GetItemsPanel;}
    }
    public Panel_LookVideo LookVideoPanel
    {
        get{return m_lookVideoPanel;}
    }
    #endregion
    // 初始化
    public void OnAwake() {
        // 初始化加载界面消失时间
        m_StartTime = Time.realtimeSinceStartup;
        
        // UI初始化
        LoadBackgroundPanel();
        // Called once directly so panels with no delay exist before the first repeat; the
        // repeating call then retries delayed panels every 0.1 seconds until LoadPanel cancels it.
        LoadPanel();
        InvokeRepeating("LoadPanel", 0, 0.1f);
    }
    
    /// <summary>
    /// The background is instantiated and shown at once, before any delayed panel, through
    /// Panel_BG's static Show.
    /// </summary>
    private void LoadBackgroundPanel()
    {
        Instantiate(m_PanelBackground, m_Panel);
        Panel_BG.Show();
    }
    /// <summary>
    /// Creates one panel when its delay has passed and returns the entry, updated or unchanged. An
    /// entry already loaded, or one whose delay is still ahead, comes back as is, so repeated calls
    /// change nothing. Example: with delayTime 0.5 and calls at 0.0, 0.1, 0.2 and so on, the panel
    /// is created on the first call where elapsed time has reached 0.5.
    /// </summary>
    private PanelDetail CreatePanel(PanelDetail panelDetail, float time)
    {
        // 已生成
        if (panelDetail.isLoadDone)
        {
            return panelDetail;
        }

        // 延迟时间判断
        if ((time - panelDetail.delayTime) < 0)
        {
            return panelDetail;
        }

        // Instantiated under m_Panel; the cast in each case below relies on the prefab's component
        // matching its declared type.
        PanelView panel = Instantiate(panelDetail.panel, m_Panel);

        switch(panelDetail.type)
        {
            // Revive first tries a rewarded video and then an interstitial; declining replays, and
            // the countdown reaching zero moves on to the fail screen.
            case PanelType.Revive:
            {
                m_RevivePanel = (Panel_Revive) panel;

                m_RevivePanel.Revive_ReviveEvent = () => {  // 点击复活
                    ContinueGame();
                };

                m_RevivePanel.Revive_ContinueGame = () => { // 点击失败
                    ReplayGame();
                };

                m_RevivePanel.Revive_OnReviveEnd = () => {  // 复活时间到0
                    ChangeToFailPanel();
                };

                break;
            }
            // Fail screen buttons replay, share, return to main or double the coins; closing the
            // panel reopens the open screen through FailToOpen.
            case PanelType.Fail:
            {
                m_FailPanel = (Panel_Fail)panel;

                m_FailPanel.Fail_ReplayGameEvent = () => {  // 重新开始按钮事件
                    ReplayGame();
                };

                m_FailPanel.Fail_Share = () => {    // 分享按钮事件
                    Share();
                };

                m_FailPanel.Fail_ReturnToMain = () => {
                    ReturnToMain();
                };

                // After a finished video, GameCoin is added to gold and then doubled for display;
                // e.g. GameCoin 10 adds 10 to gold and shows 20. Hiding the button prevents a
                // second claim.
                m_FailPanel.Fail_GetDoubleCoin = () => {
                    MobileManager.ShowVideo("1", (bool finish) => {
				        if(finish){
                            GameManager.SaveManager.ChangeGold(GameManager.StageManager.GameCoin);

                            m_FailPanel.m_doubleCoinBtn.gameObject.SetActive(false);
                            GameManager.StageManager.GameCoin *= 2;
					        m_FailPanel.GetCoin = GameManager.StageManager.GameCoin;
				        }
			        });
                    
                };

                m_FailPanel.Fail_OnClose = () => {  // 返回主界面
                    FailToOpen();
                };
                break;
            }
            case PanelType.Open:
            {
                m_OpenPanel = (Panel_Open)panel;

                // The open panel's buttons are wired in CreateOpenPanel.
                CreateOpenPanel();
                break;
            }
            case PanelType.Challenge:
            {
                m_ChallengePanel = (Panel_Challenge)panel;

                m_ChallengePanel.Challenge_Close = () => {  // 点击关闭挑战界面
                    CloseChallenge();
                };

                // Closing the challenge panel sets the state to Open and hands the open panel to
                // Panel_BG.HideSecondary, the same call each secondary panel's close handler makes
                // with the panel it goes back to.
                m_ChallengePanel.Challenge_OnClose = () => {
                    GameManager.gameState = GameState.Open;
                    Panel_BG.HideSecondary(m_OpenPanel,true);
                };
                break;
            }
            // Pause panel handlers resume, replay, toggle sound or vibration, or return to main;
            // its close handler calls FailToOpen, as the fail panel's does.
            case PanelType.Pause:
            {
                m_PausePanel = (Panel_Pause)panel;

                m_PausePanel.Pause_ContinueGame = () => {   // 点击继续游戏
                    ReturnToGame();
                };

                m_PausePanel.Pause_ReplayGame = () => { // 点击重新游戏
                    ReplayGame();
                };

                m_PausePanel.Pause_MusicControl = () => {
                    MusicControl();
                };

                m_PausePanel.Pause_VibrationControl = () => {
                    VibrationControl();
                };

                m_PausePanel.Pause_Main = () => {   // 点击返回主界面
                    ReturnToMain();
                };

                m_PausePanel.Pause_OnClose = () => {
                    FailToOpen();
                };

                break;
            }
            case PanelType.Skin:
            {
                m_SkinPanel = (Panel_Skin)panel;

                m_SkinPanel.Skin_ClickClose = () => {   // 点击关闭按钮
                    SkinClickClose();
                };

                m_SkinPanel.Skin_ClickBallBtn = () => {
                    SkinClickBallBtn();
                };

                m_SkinPanel.Skin_ClickRingBtn = () => {
                    SkinClickRingBtn();
                };

                m_SkinPanel.Skin_ClickEffectBtn = () => {
                    SkinClickEffectBtn();
                };

                m_SkinPanel.Skin_ClickCoinBtn = () => {
                    SkinClickCoinBtn();
                };

                // After the skin panel closes, the new-skin badge is recounted. ToInGame, set when
                // the shop was opened from the in-game panel, chooses between starting a game and
                // going back to the open screen. It is then cleared, so the next opening from the
                // open screen goes back there.
                m_SkinPanel.Skin_OnClose = () => {
					CheckNewSkin();
                    if(m_SkinPanel.ToInGame){
						StartGame();
					}else{
					    Panel_BG.HideSecondary(m_OpenPanel,true);
                        GameManager.gameState = GameState.Open;
					}
                    m_SkinPanel.ToInGame = false;
                    
                };

                break;
            }
            case PanelType.InGame:
            {
                m_InGamePanel = (Panel_InGame)panel;

                m_InGamePanel.InGame_OnClickPause = () => { // 点击暂停游戏
                    OnClickPause();
                };

                m_InGamePanel.InGame_OpenShopPanel = () => {	// 点击商店图标
					// Marks the skin panel so its close handler starts a game instead of returning
					// to the open screen.
					m_SkinPanel.ToInGame = true;
                    OpenSkinPanel();
				};
                break;
            }
	        case PanelType.Level:
	        {
		        m_LevelPanel = (Panel_Level)panel;
		        m_LevelPanel.Level_ClickBack = () => {  // 返回按钮
			        ClickBack();
		        };
		        m_LevelPanel.Level_ClickStart = () => {  // 开始按钮
			        ClickStart();
		        };
		        m_LevelPanel.Level_OnClose = () => {  // 返回按钮
			        Panel_BG.HideSecondary(m_ChallengePanel,true);
		        };
		        break;
	        }
	        case PanelType.ShowItems:
		        m_ShowItemsPanel = (Panel_ShowItems) panel;
		        m_ShowItemsPanel.ShowItems_back = () =>  // 返回按钮
		        {
			        CloseItemPanel();
		        };
		        m_ShowItemsPanel.ShowItems_buy = () => // 购买按钮
		        {
			        BuyItme();
		        };
                // A finished video also counts toward video-based unlock progress.
                m_ShowItemsPanel.ShowItems_Video = () => {
                    MobileManager.ShowVideo("1", (bool finish) => {
				        if(finish){
					        m_SaveManager.unlockDataManager.CheckLookVideoCount();
					        // The close handler pays for the video when this is set.
					        m_ShowItemsPanel.IsLookVideo = true;
				        }
			        });
                };

                // On close, control goes back to the skin panel and a watched video pays 25 gold,
                // with the get-items panel moved last among its siblings so it draws above the
                // others. The player camera comes back on when IsEffectPanel is set, and both
                // flags are cleared so the next opening starts fresh.
                m_ShowItemsPanel.ShowItems_OnClose = () =>
		        {
			        Panel_BG.HideSecondary(m_SkinPanel,true);
			        if (m_ShowItemsPanel.IsLookVideo)
			        {
				        m_GetItemsPanel.transform.SetAsLastSibling();
				        m_GetItemsPanel.ShowItem(25,false);
				        m_SaveManager.ChangeGold(25);
                        m_SkinPanel.Coin = m_SaveManager.gold;
			        }

			        if(m_ShowItemsPanel.IsEffectPanel)
			        {
				        GameManager.CameraManager.playerCamera.gameObject.SetActive (true);
			        }

			        m_ShowItemsPanel.IsLookVideo = false;
			        m_ShowItemsPanel.IsEffectPanel = false;
		        };
		        break;
	        // The combo panel gets no handlers; it is only stored for ComboPanel.
	        case PanelType.Combo:
		        m_ComboPanel = (Panel_Combo) panel;
		        break;
	        case PanelType.GetItems:
		        m_GetItemsPanel = (Panel_GetItems) panel;
		        // Advances the achievement queue: while entries remain after index_id the next one
		        // is shown, and after the last both lists are emptied. index_id is incremented in
		        // both cases, so for ids [5, 40] shown from 0, the first back shows 40 and sets
		        // index_id to 1, and the second back clears the lists and leaves index_id at 1
		        // until CheckAchievementFinish sets it to 0.
		        m_GetItemsPanel.GetItems_Back = () =>
		        {
			        m_GetItemsPanel.gameObject.SetActive(false);
			        if (index_id < m_AchievementListId.Count -1)
			        {
				        m_GetItemsPanel.Context = m_AchievementListContext[index_id + 1];
				        m_GetItemsPanel.ShowItem(m_AchievementListId[index_id + 1]);
			        }
			        else
			        {
				        index_id = 0;
				        m_AchievementListId.Clear();
				        m_AchievementListContext.Clear();
			        }

			        index_id++;
		        };
		        // Equips the shown item: ids below 31 are applied as the player skin and refresh
		        // the open panel's face sprite, while other ids become the ring skin. The item is
		        // then marked checked, counted as a skin use, and the queue advances as in the
		        // back handler.
		        m_GetItemsPanel.GetItems_equip = () => // 装备按钮
		        {
			        int id = m_AchievementListId[index_id];
			        if (id < 31)
			        {
				        m_SaveManager.ChangePlayerSkin(id.ToString());
				        GameManager.PlayerManager.CheckPlayerSprite(id.ToString());
				        m_OpenPanel.FaceSkin = GameManager.PlayerManager.GetPlayerSprite((int.Parse(m_SaveManager.playerSkin)-1).ToString()).sprite;
			        }
			        else
			        {
				        m_SaveManager.ChangeRingSkin(id.ToString());
			        }
			        
			        m_shopDataManager.SetChecked(id);
			        m_SaveManager.unlockDataManager.CheckUseSkinCount();
			        m_GetItemsPanel.gameObject.SetActive(false);
			        if (index_id < m_AchievementListId.Count -1)
			        {
				        m_GetItemsPanel.Context = m_AchievementListContext[index_id + 1];
				        m_GetItemsPanel.ShowItem(m_AchievementListId[index_id + 1]);
			        }
			        else
			        {
				        index_id = 0;
				        m_AchievementListId.Clear();
				        m_AchievementListContext.Clear();
			        }

			        index_id++;
		        };
		        break;
	        case PanelType.LookVideo:
		        m_lookVideoPanel = (Panel_LookVideo) panel;
                
		        // 返回购买界面
		        m_lookVideoPanel.LookVideo_back = () => {
			        m_lookVideoPanel.ClosePanel();
		        };
		        m_lookVideoPanel.LookVideo_Video = () =>
		        {
					LookVideoForCoin();
				};

		        // IsBackToSkin, set by skin-tab purchases, returns control to the skin panel;
		        // otherwise it returns to the item details panel. IsLookVideo turns the player
		        // camera back on, matching the effects tab, which hides the camera before opening
		        // this panel. Both flags are cleared so the next opening starts from the defaults.
		        m_lookVideoPanel.LookVideo_OnClose = () =>		// 查看视屏获得金币
		        {
			        if (m_lookVideoPanel.IsLookVideo)
			        {
				        GameManager.CameraManager.playerCamera.gameObject.SetActive (true);
			        }

			        if (!m_lookVideoPanel.IsBackToSkin)
			        {
				        Panel_BG.HideSecondary(m_ShowItemsPanel, true);
			        }
			        else
			        {
				        Panel_BG.HideSecondary(m_SkinPanel, true);
			        }

			        m_lookVideoPanel.IsLookVideo = false;
			        m_lookVideoPanel.IsBackToSkin = false;
			        
		        };
		        break;
            }

        // Each created panel gets its OnAwake and OnStart calls here, then starts hidden until an
        // Open or Show call.
        panel.OnAwake();
        panel.OnStart();
        panel.name = "Panel_" + panelDetail.type.ToString();
        panel.gameObject.SetActive(false);

        // Marking the entry done and storing the instance makes later calls return early.
        panelDetail.isLoadDone = true;
        panelDetail.panel = panel;

        return panelDetail;
    }
    /// <summary>
    /// Polls every configured panel, creates those whose delay has passed, and stops the repeat
    /// once every entry reports loaded.
    /// </summary>
    private void LoadPanel()
    {
        
        bool isAllPanelsLoadDone = true;

        float time = Time.realtimeSinceStartup - m_StartTime; // 延迟乞求
        for(int i = 0; i < m_Panels.Length; ++i)
        {
            // Written back so the array holds the updated entry.
            m_Panels[i] = CreatePanel(m_Panels[i], time);

            // Stays true only if every entry is loaded, including those loaded on earlier calls.
            isAllPanelsLoadDone = isAllPanelsLoadDone && m_Panels[i].isLoadDone;
        }

        if (isAllPanelsLoadDone)
        {
            // With no argument, CancelInvoke cancels every Invoke on this MonoBehaviour, which
            // here is the LoadPanel repeat.
            CancelInvoke();
        }
    }

    // 初始化
    public void OnStart() {
        // Cached for the handlers; this must happen before any handler that buys, rewards or
        // equips.
        m_SaveManager = GameManager.SaveManager;
        m_shopDataManager = m_SaveManager.shopDataManager;
    }

    

    /// <summary>
    /// Checks whether video placement "0" is ready and, if so, shows video "1"; otherwise it falls
    /// back to an interstitial. Continuing counts a life use, hides the revive panel and resumes
    /// the stage. A video that does not finish only logs a "0" checkpoint and leaves the panel
    /// open, and if neither ad is ready nothing happens.
    /// </summary>
    public void ContinueGame()  // 复活
    {
        MobileManager.VideoAdsIsReady("0", (bool ready) => {
            if (ready)
            {
                Debug.Log("第二次机会播放视频");
                MobileManager.ShowVideo("1", (bool finish) => {
				    if(finish){
					    m_SaveManager.unlockDataManager.CheckUseLifeTimes();
					    m_RevivePanel.gameObject.SetActive(false);
					    GameManager.StageManager.ContinueGame();		// 重新开始游戏

					    MobileManager.CheckPoint("video_revive", string.Empty, "1", string.Empty);
				    }else{
					    MobileManager.CheckPoint("video_revive", string.Empty, "0", string.Empty);
				    }
			    });
            }else{
                Debug.Log("第二次机会没有视频播放插屏");
                MobileManager.InterstitialIsReady((bool InterReady) => {
                    if (InterReady)
                    {
                        MobileManager.ShowInterstitial(m_SaveManager.isNoAds);

                        m_RevivePanel.gameObject.SetActive(false);
                        GameManager.StageManager.ContinueGame();		// 重新开始游戏
                        MobileManager.CheckPoint("inter_revive", string.Empty, "1", string.Empty);

                        m_SaveManager.unlockDataManager.CheckUseLifeTimes();
                    }
                });
            }
        });
    }

    /// <summary>
    /// Scores of -1, the default, skip the score update, so the countdown-expiry path keeps the
    /// scores ShowRevivePanel wrote.
    /// </summary>
    public void ChangeToFailPanel(int currentScores = -1, int topScores = -1)
    {
		// Play time is real time since the stage's GameTime minus the pause panel's StopTime,
		// which after a resume holds the last pause's length plus 3; e.g. 100 - 40 - 13 = 47.
		MobileManager.CheckPoint("playTime", string.Empty, string.Empty, (Time.realtimeSinceStartup - GameManager.StageManager.GameTime- m_PausePanel.StopTime).ToString());
	    Debug.Log("游戏时间：" + (Time.realtimeSinceStartup - GameManager.StageManager.GameTime - m_PausePanel.StopTime));

		// 状态
		GameManager.gameState = GameState.Fail;

		// 播放插屏广告
        m_SaveManager.ChangePlayTimes();
        Debug.Log("失败次数：" + GameManager.SaveManager.PlayTimes);
		// Every third counted play shows an interstitial: PlayTimes 3, 6 and 9 do, while 4 and 5
		// do not.
		if(GameManager.SaveManager.PlayTimes % 3 == 0) {
			MobileManager.ShowInterstitial(m_SaveManager.isNoAds);
		}

		// 关闭阶梯
		m_RevivePanel.gameObject.SetActive(false);
		GameManager.StageManager.StageLayer.SetActive(false);

		// 游戏内界面关闭
		m_InGamePanel.Hide();

		// 更新分数
		if (currentScores >= 0 && topScores >= 0)
        {
		    m_FailPanel.UpdateScore(currentScores, topScores);
        }
        m_FailPanel.GetCoin = GameManager.StageManager.GameCoin;
		m_FailPanel.OpenPanel();
		// With no coins earned there is nothing to double, so the button is hidden.
		if (GameManager.StageManager.GameCoin <= 0)
		{
			m_FailPanel.m_doubleCoinBtn.gameObject.SetActive(false);
		}
		// 成就
		CheckAchievementFinish();
    }

    /// <summary>
    /// Restarts the endless game from the fail, pause or revive panel and closes whichever of them
    /// is active.
    /// </summary>
    public void ReplayGame()    // 重新开始游戏
    {
        // Records whether this replay added a play, so only a counted play can trigger the
        // interstitial below.
        bool isCounted = false;
        // 游戏状态
        GameManager.StageManager.StartGame();

        // 关闭游戏失败面板  
        if( m_FailPanel.gameObject.activeInHierarchy )
        {
            m_FailPanel.IsContinueGame = false;
            m_FailPanel.ClosePanel();
        }

        // 关闭游戏暂停面板
        if( m_PausePanel != null &&  m_PausePanel.gameObject.activeInHierarchy)
        {
            m_PausePanel.ClosePanel();
            // Reset so the next game-over time calculation does not subtract an old pause.
            m_PausePanel.StopTime = 0;
        }

        // 关闭游戏复活面板 
        if( m_RevivePanel != null && m_RevivePanel.gameObject.activeInHierarchy)
        {
		    // Replaying from the revive panel counts as a play, so it also advances the third-play
		    // interstitial check below; other replays add no play, so they show none.
		    m_SaveManager.ChangePlayTimes();
		    isCounted = true;
            m_RevivePanel.ClosePanel();
        }

        // 播放插屏广告
        if(isCounted && GameManager.SaveManager.PlayTimes % 3 == 0) {
            MobileManager.ShowInterstitial(m_SaveManager.isNoAds);
        }
        
        // 打开游戏内界面UI显示
        OpenInGamePanel();
	    // Gets true here and in StartGame; challenge starts pass false.
	    m_InGamePanel.IsUnlimit(true);
    }
    /// <summary>
    /// Leaves a run for the open screen: the fail and pause panels are closed, the stage layer is
    /// hidden when leaving from pause, and the in-game panel is hidden. The open screen itself
    /// comes from the fail and pause OnClose handlers wired in CreatePanel, both of which call
    /// FailToOpen.
    /// </summary>
    public void ReturnToMain()
    {
        GameManager.gameState = GameState.Open;
        
        Debug.Log("返回主界面");
        // 关闭游戏失败面板
        if (m_FailPanel.gameObject.activeInHierarchy)
        {
            m_FailPanel.ClosePanel();
        }

        if (m_PausePanel.gameObject.activeInHierarchy)
        {
            GameManager.StageManager.StageLayer.SetActive(false);
            m_PausePanel.IsOpen = true;
            m_PausePanel.ClosePanel();
            m_PausePanel.StopTime = 0;
        }

        m_InGamePanel.Hide();
    }

    /// <summary>
    /// Reopens and refreshes the open screen.
    /// </summary>
    public void FailToOpen()
    {
        OpenOpenPanel();
    }
    
    /// <summary>
    /// Opens the revive prompt and writes the scores into the fail panel, so a later fail screen
    /// shows them.
    /// </summary>
    public void ShowRevivePanel(int currentScores, int topScores)  // 显示游戏复活面板
    {
        // After three or more second chances, the fail screen opens if video "1" is not ready; the
        // rest of the method does not depend on this answer.
        if (m_SaveManager.SecondChanceCount >= 3)
        {
	        MobileManager.VideoAdsIsReady("1", (bool finish) =>
	        {
		        if (!finish)
		        {
			        ChangeToFailPanel();
		        }
	        });
        }
        
        // 游戏状态
        GameManager.gameState = GameState.Revive;

        // Either panel may not be loaded yet, and each null check skips the steps that need that
        // panel.
        if( m_RevivePanel == null)
        {
            return;
        }

        m_RevivePanel.OnOpenPanel();

        if(m_FailPanel == null)
        {
            return;
        }

        m_FailPanel.UpdateScore(currentScores, topScores);
    }

    public void CloseItemPanel()
    {
        m_ShowItemsPanel.ClosePanel();
    }

    /// <summary>
    /// Buys the item shown in the details panel with gold. Example: a price of 100 with 80 gold
    /// opens the look-video panel instead. With 120 gold, 100 is deducted, the skin is recorded and
    /// counted, the skin panel's coin and progress are refreshed, and the ball or ring list is
    /// redrawn according to itemType.
    /// </summary>
    public void BuyItme()	// 购买
    {
        if (m_ShowItemsPanel.Price <= m_SaveManager.gold)
        {
            Debug.Log("购买...1");
            m_ShowItemsPanel.ClosePanel();
            m_SaveManager.ChangeGold(-m_ShowItemsPanel.Price);
            m_shopDataManager.BuySkin(m_ShowItemsPanel.ID);
            m_SaveManager.ChangeSkinCount();
            m_SkinPanel.Coin = m_SaveManager.gold;
            m_SkinPanel.Process = m_SaveManager.skinCount;
            m_SkinPanel.AllNum = 80;
            MobileManager.CheckPoint("getskin", string.Empty, m_ShowItemsPanel.ID.ToString(), string.Empty);
            if (m_ShowItemsPanel.itemType == ItemType.Ball)
            {
                UpdateBallInfo();
            }
            else
            {
                UpdateRingInfo();
            }
        }
        else
        {
            Debug.Log("钱不够...");
            m_lookVideoPanel.OpenPanel();
        }
    }
    
    /// <summary>
    /// Polls for a notification reward once per ShowAdsNotify seconds. Unscaled time keeps the
    /// timer counting while Time.timeScale is 0 during pause. The timer resets to 0 instead of
    /// subtracting the interval, so with frames of 0.3 s the check runs at 1.2 s, not 1.0.
    /// </summary>
    private void CheckShowNotify()
    {
	    runTimeNotif += Time.unscaledDeltaTime;
        if (runTimeNotif < ShowAdsNotify)
        {
            return;
        }

        // A true result pays 25 gold and shows the get-items panel moved last among its siblings,
        // so it is drawn on top.
        if (AndroidManager.CheckNotify())
        {
            m_GetItemsPanel.transform.SetAsLastSibling();
            m_GetItemsPanel.ShowItem(25,false);
            m_SaveManager.ChangeGold(25);
            m_SkinPanel.Coin = m_SaveManager.gold;
        }
        runTimeNotif = 0;
    }

    private void Update()
    {
        CheckShowNotify();
    }
    /// <summary>
    /// Rewarded video for coins from the look-video panel: a finished video pays 25 gold and shows
    /// the get-items panel, and either outcome is logged as a "video_shop" checkpoint with "1" or
    /// "0".
    /// </summary>
    public void LookVideoForCoin()
    {
        MobileManager.ShowVideo("0", (bool finish) => {
			if(finish){
				m_GetItemsPanel.transform.SetAsLastSibling();
				m_GetItemsPanel.ShowItem(25,false);
				m_SaveManager.ChangeGold(25);
                m_SkinPanel.Coin = m_SaveManager.gold;
                // The close callback runs once, for this reward only; when achievements are in use,
                // IsLookVideo tells the look-video panel's close to turn the player camera back on.
                m_GetItemsPanel.GetItems_OnClose = () => {
                    m_GetItemsPanel.GetItems_OnClose = null;
                    if (GameManager.Instance.IsUseAchievement)
                    {
                        m_lookVideoPanel.IsLookVideo = true;
                        m_lookVideoPanel.ClosePanel();
                    }
                    else
                    {
                        m_lookVideoPanel.ClosePanel();
                    }
                };
				MobileManager.CheckPoint("video_shop", string.Empty, "1", string.Empty);
	        }else{
		        MobileManager.CheckPoint("video_shop", string.Empty, "0", string.Empty);
	        }
        });
    }
    
}
