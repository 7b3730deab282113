/*
 * Drives the in-game HUD: score, coin and new-skin counters, a pause button and a shop button.
 * Button clicks are forwarded to Action fields checked for null. Enabling the panel turns the tip
 * and shop button on and starts a bobbing hand hint and a pulsing shop button; disabling kills
 * both tweens.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Panel_InGame : PanelView
{
    [SerializeField]
    Button m_pauseBtn;
    [SerializeField]
    Button m_shopBtn;
    [SerializeField]
    Text m_scoreText;
    [SerializeField]
    Text m_coinText;
    [SerializeField]
    Text m_tipText;
    [SerializeField]
    TimeDown m_timeDown;
    [SerializeField]
    Image m_hand;
    [SerializeField]
    GameObject m_superscript;


    [SerializeField]
    Text m_SkinText;

    public GameObject m_tip;
    private int newSkinNumber;


    private string m_tipStr = "点击通过篮圈";

    public int NewSkinNumber
    {
        get { return newSkinNumber; }
        set
        {
            newSkinNumber = value;
            m_SkinText.text = newSkinNumber.ToString();
            // The badge shows only for positive counts: 3 shows it with "3", while 0 or any
            // negative value hides it and still writes the number.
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
    public int Score
    {
        set { m_scoreText.text = value.ToString(); }
    }
    public int Coin
    {
        set { m_coinText.text = value.ToString(); }
    }
    public TimeDown TimeDown
    {
        get { return m_timeDown; }
    }
    /// <summary>
    /// The tip and the shop button always share one visibility.
    /// </summary>
    public bool Tip
    {
        set { m_tip.SetActive(value);
        m_shopBtn.gameObject.SetActive(value);
        }
    }
    public Action InGame_OnClickPause;
    public Action InGame_OpenShopPanel;
    protected override void InitData()
    {
        m_pauseBtn.onClick.AddListener(() => {
        if (InGame_OnClickPause != null)
             InGame_OnClickPause();
         });
        m_shopBtn.onClick.AddListener(()=>
        {
            if (InGame_OpenShopPanel != null)
                InGame_OpenShopPanel();
        });
        m_tipStr = LanguageMananger.GetData(m_tipText, m_tipStr);
    }
    Tween t_hand, t_shopBtn;
    private void OnEnable()
    {
        Tip = true;
        // Positions and scales are reset here because killed tweens leave the transforms wherever
        // they stopped.
        m_hand.transform.localPosition = Vector3.zero;
        m_shopBtn.transform.localScale = Vector3.one;
        // 50 yoyo loops of 0.5 s each bob the hand 40 units for 25 s, or 25 up-down cycles, then
        // stop; the shop pulse loops without end.
        t_hand = m_hand.transform.DOLocalMoveY(40, 0.5f).SetUpdate(true).SetLoops(50, LoopType.Yoyo);
        t_shopBtn = m_shopBtn.transform.DOScale(1.2f,0.5f).SetUpdate(true).SetLoops(-1,LoopType.Yoyo);
    }
    /// <summary>
    /// True shows the score text, false hides it.
    /// </summary>
    public void IsUnlimit(bool bo)
    {
        m_scoreText.gameObject.SetActive(bo);
    }
    private void OnDisable()
    {
        if (t_hand != null)
            t_hand.Kill();
        if (t_shopBtn != null)
            t_shopBtn.Kill();
    }
}
