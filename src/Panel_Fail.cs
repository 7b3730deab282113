/*
 * Drives the game-over screen with share, replay, main-menu and double-coin buttons. Each button
 * forwards to an Action field that is checked for null before calling. InitData swaps the score
 * labels for localized text that UpdateScore then prefixes to the numbers. The double-coin button
 * pulses while the panel is enabled, and IsContinueGame decides whether closing raises
 * Fail_OnClose.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Panel_Fail : PanelView
{
    [SerializeField]
    Button m_shareBtn;
    [SerializeField]
    Button m_replayBtn;
    [SerializeField]
    Button m_mainBtn;

    public Button m_doubleCoinBtn;
    [SerializeField]
    Text m_currentScoreText;
    [SerializeField]
    Text m_BestScoreText;
    [SerializeField]
    Text m_coinText;
    [SerializeField]
    Text m_BonusCoinText;
    [SerializeField]
    Text m_showCoinText;
    [SerializeField]
    Text m_claimText;

    [SerializeField]
    Transform m_BtnLayer;

    private string m_currentScore = "本局分数";
    private string m_bestScore = "最高分";
    private string m_bonusCoin = "额外的金币";
    private string m_claim = "获取";
    /// <summary>
    /// Setting this false suppresses Fail_OnClose for the next close only, since OnClose sets it
    /// back to true.
    /// </summary>
    [HideInInspector]
    public bool IsContinueGame = true;
    public int GetCoin
    {
        set { m_showCoinText.text = value+string.Empty; }
    }
    public Action Fail_ReplayGameEvent;
    public Action Fail_Share;
    public Action Fail_ReturnToMain;
    public Action Fail_OnClose;

    public Action Fail_GetDoubleCoin;
    protected override void InitData()
    {
        m_shareBtn.onClick.AddListener(() =>
        {
            if (Fail_Share != null)
                Fail_Share();
        });
        m_replayBtn.onClick.AddListener(()=>
        {
            if (Fail_ReplayGameEvent != null)
                Fail_ReplayGameEvent();
        });
        m_mainBtn.onClick.AddListener(() =>
        {
            if (Fail_ReturnToMain != null)
                Fail_ReturnToMain();
        });
        m_doubleCoinBtn.onClick.AddListener(()=>
        {
            if (Fail_GetDoubleCoin != null)
                Fail_GetDoubleCoin();
        });
        // The localized label replaces the default string, and later score text is built from it.
        m_currentScore = LanguageMananger.GetData(m_currentScoreText, m_currentScore);
        m_bestScore = LanguageMananger.GetData(m_BestScoreText, m_bestScore);
        m_bonusCoin = LanguageMananger.GetData(m_BonusCoinText, m_bonusCoin);
        m_claim = LanguageMananger.GetData(m_claimText, m_claim);
        // Same aspect rule as the other panels: a width/height ratio above 0.65 scales the button
        // layer to 0.7.
        float scale = Screen.width*1f / Screen.height;
        m_BtnLayer.localScale = Vector3.one * (scale > 0.65f ? 0.7f : 1f);

    }
    private void OnEnable()
    {
        m_doubleCoinBtn.gameObject.SetActive(true);
        m_doubleCoinBtn.transform.localScale = Vector3.one;
        // The scale is reset before starting because OnDisable kills the endless 1.0-1.1 yoyo
        // wherever it stopped; the tween ignores timeScale.
        coin_tween = m_doubleCoinBtn.transform.DOScale(1.1f,0.5f).SetUpdate(true).SetLoops(-1,LoopType.Yoyo);
    }
    public void UpdateScore(int current,int best)
    {
        // Produces "label:value", e.g. a score of 120 gives the localized label followed by
        // ":120".
        m_currentScoreText.text = m_currentScore + ":" + current.ToString();
        m_BestScoreText.text = m_bestScore + ":" + best.ToString();
    }
    protected override void OnClose()
    {
        if (IsContinueGame&&Fail_OnClose!=null)
            Fail_OnClose();
        IsContinueGame = true;
    }
    Tween coin_tween;
    private void OnDisable()
    {
        if(coin_tween!=null)
        coin_tween.Kill();
    }
}
