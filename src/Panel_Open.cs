/*
 * Drives the main menu. InitData wires eight buttons to matching Action fields, each checked for
 * null, localizes the score labels and scales the button layer by aspect ratio. Property setters
 * push the state that other code supplies: the new-skin badge, face sprite, music and vibration
 * indicators, and last and best scores. Show places the shared backdrop and then this panel on
 * top, and Hide hides both.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Panel_Open : PanelView
{
    [Header("控件")]
    [SerializeField]
    RectTransform m_BtnLayer;
    [SerializeField]
    GameObject m_musicOn;

    [SerializeField]
    GameObject m_vibrationOn;


    [SerializeField]
    Text m_bestText;
    [SerializeField]
    Text m_lastText;
    [SerializeField]
    Text m_SkinText;
    [SerializeField]
    GameObject m_superscript;


    [Header("控制按钮")]
    [SerializeField]
    Button m_startBtn;
    [SerializeField]
    Button m_shareBtn;
    [SerializeField]
    Button m_skinBtn;
    [SerializeField]
    Button m_challengeBtn;
    [SerializeField]
    Button m_musicBtn;
    [SerializeField]
    Button m_vibrationBtn;
    [SerializeField]
    Button m_noAdsBtn;
    [SerializeField]
    Button m_leaderboardBtn;

    [Header("脸颊")]
    [SerializeField]
    Image m_FaceSkin;
    [SerializeField]
    GameObject m_Face;
    public Action Open_StartGame;
    public Action Open_Share;
    public Action Open_ShowSkinPanel;
    public Action Open_ShowChallengePanel;
    public Action Open_MusicControl;
    public Action Open_VibrationControl;
    public Action Open_OnClickNoAds;
    public Action Open_OnClickLeaderboard;
    private int newSkinNumber;
    public int NewSkinNumber
    {
        get { return newSkinNumber; }
        set
        {
            newSkinNumber = value;
            m_SkinText.text = newSkinNumber.ToString();
            if (newSkinNumber <= 0)
            {
                m_superscript.SetActive(false);
            }
            else
            {
                m_superscript.SetActive(true);
            }
        }
    }
    public Sprite FaceSkin
    {
        set { m_FaceSkin.sprite = value; }
    }

    /// <summary>
    /// Inverted: true hides the music-on indicator.
    /// </summary>
    public bool isMute
    {
        set { m_musicOn.SetActive(!value); }
    }
    /// <summary>
    /// Not inverted: true shows the vibration-on indicator.
    /// </summary>
    public bool isShakeMobile
    {
        set { m_vibrationOn.SetActive(value); }
    }
    public int lastScores
    {
        // Writes "label:value", e.g. 35 gives the last-score label followed by ":35"; before
        // InitData it uses the initial field string.
        set { m_lastText.text = m_lastScore+ ":"+value; }
    }
    public int bestScores
    {
        set { m_bestText.text = m_bestScore+ ":"+value; }
    }
    string m_lastScore = "上局分数";
    string m_bestScore = "最高分";


    /// <summary>
    /// Each lambda reads its Action at click time, so handlers assigned after InitData still fire.
    /// </summary>
    protected override void InitData()
    {
        m_startBtn.onClick.AddListener(()=>
        {
            if (Open_StartGame != null)
                Open_StartGame();
        });
        m_shareBtn.onClick.AddListener(()=>
        {
            if (Open_Share != null)
                Open_Share();
        });
        m_skinBtn.onClick.AddListener(() =>
        {
            if (Open_ShowSkinPanel != null)
                Open_ShowSkinPanel();
        });
        m_challengeBtn.onClick.AddListener(() =>
        {
            if (Open_ShowChallengePanel != null)
                Open_ShowChallengePanel();
        });
        m_musicBtn.onClick.AddListener(() =>
        {
            if (Open_MusicControl != null)
                Open_MusicControl();
        });
        m_vibrationBtn.onClick.AddListener(() =>
        {
            if (Open_VibrationControl != null)
                Open_VibrationControl();
        });
        m_noAdsBtn.onClick.AddListener(()=>
        {
            if (Open_OnClickNoAds != null)
                Open_OnClickNoAds();
        });
        m_leaderboardBtn.onClick.AddListener(()=>
        {
            if (Open_OnClickLeaderboard != null)
                Open_OnClickLeaderboard();
        });
        Debug.Log("InitData");
        // GetData's result replaces the label used by lastScores and bestScores.
        m_lastScore = LanguageMananger.GetData(m_lastText, m_lastScore);
        m_bestScore = LanguageMananger.GetData(m_bestText, m_bestScore);
        Debug.Log("分数：" + m_lastScore + m_bestScore);
        // A width/height ratio above 0.65 gives 0.7 scale, e.g. 0.75 for 1536x2048; taller screens
        // keep 1.
        float scale = Screen.width*1f / Screen.height;
        m_BtnLayer.localScale = Vector3.one * (scale > 0.65f ? 0.7f : 1f);
    }

    public override void Show()
    {
        base.Show();
        // The backdrop goes to the last sibling first, so this panel's own SetAsLastSibling then
        // puts it above the backdrop.
        Panel_BG.Show();
        transform.SetAsLastSibling();
    }

    public override void Hide()
    {
        // Hiding the menu also hides the shared backdrop that Show raised.
        base.Hide();
        Panel_BG.Hide();
    }



}
