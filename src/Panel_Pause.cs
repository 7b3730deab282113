/*
 * Pause menu panel. InitData forwards each of five buttons to a matching System.Action and shrinks
 * the button layer on wide screens. The write-only isMute and isShakeMobile properties only toggle
 * the on-state icons, while the logic for music and vibration sits behind the callbacks.
 * Pause_OnClose is raised on close only if IsOpen was set true beforehand, and closing always
 * clears that flag.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Panel_Pause : PanelView
{

    [SerializeField]
    private Button m_continueBtn;

    [SerializeField]
    private Button m_replayBtn;

    [SerializeField]
    private Button m_musicBtn;

    [SerializeField]
    private Button m_vibrationBtn;

    [SerializeField]
    private Button m_MainBtn;

    [SerializeField]
    private GameObject m_vibrationOn;

    [SerializeField]
    private GameObject m_musicOn;

    [SerializeField]
    private Transform m_BtnLayer;

    /// <summary>
    /// Inverted mapping: setting isMute to true hides the music-on icon, and setting it to false
    /// shows it.
    /// </summary>
    public bool isMute
    {
        set { m_musicOn.SetActive(!value); }
    }

    /// <summary>
    /// Write-only. Callers set this to true when they open the panel, so that the next OnClose
    /// raises Pause_OnClose.
    /// </summary>
    public bool IsOpen
    {
        set { isOpen = value; }
    }

    public bool isShakeMobile
    {
        set { m_vibrationOn.SetActive(value); }
    }

    public System.Action Pause_ContinueGame;

    public System.Action Pause_ReplayGame;

    public System.Action Pause_MusicControl;

    public System.Action Pause_VibrationControl;

    public System.Action Pause_Main;

    public System.Action Pause_OnClose;

    private float stopTime;

    private bool isOpen;



    public float StopTime { get => stopTime; set => stopTime = value; }

    protected override void InitData()
    {
        m_continueBtn.onClick.AddListener(() =>
        {
            if (Pause_ContinueGame != null)
            {
                Pause_ContinueGame();
            }
        }
        );

        m_replayBtn.onClick.AddListener(() =>
        {
            if (Pause_ReplayGame != null)
            {
                Pause_ReplayGame();
            }
        }
        );

        m_musicBtn.onClick.AddListener(() =>
        {
            if (Pause_MusicControl != null)
            {
                Pause_MusicControl();
            }
        }
        );

        m_vibrationBtn.onClick.AddListener(() =>
        {
            if (Pause_VibrationControl != null)
            {
                Pause_VibrationControl();
            }
        }
        );

        m_MainBtn.onClick.AddListener(() =>
        {
            if (Pause_Main != null)
            {
                Pause_Main();
            }
        }
        );

        // Width over height, for example 1080/1920 = 0.5625 gives scale 1. A wider 1536/2048 =
        // 0.75 is above 0.65, so the buttons are drawn at 0.7.
        float ratio = Screen.width * 1.0f / Screen.height;
        m_BtnLayer.localScale = Vector3.one * (ratio > 0.65f ? 0.7f : 1f);
    }

    /// <summary>
    /// If the panel is closed without IsOpen having been set, Pause_OnClose is skipped. The reset
    /// makes a second close without a fresh IsOpen a no-op.
    /// </summary>
    protected override void OnClose()
    {
        if (isOpen)
        {
            if (Pause_OnClose != null)
            {
                Pause_OnClose();
            }
        }
        isOpen = false;
    }
}
