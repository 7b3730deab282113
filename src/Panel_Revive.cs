/*
 * Revive offer panel with a countdown. OnAwake wires the revive and continue buttons to their
 * callbacks and fills both labels through LanguageMananger. OnOpenPanel resets scale, fill and
 * colours, plays a pop-in on the panel and a pulsing loop on the revive button, then starts
 * ReviveTimeDown. When the red fill runs out, the coroutine hides the continue button, fades and
 * enlarges the revive elements, waits one second and raises Revive_OnReviveEnd. OnDisable stops
 * the coroutine and kills every stored tween, so hiding the panel early cancels the countdown and
 * the end callback.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class Panel_Revive : PanelView
{

    [SerializeField]
    private Button m_reviveBtn;

    [SerializeField]
    private Button m_continueBtn;

    [SerializeField]
    private Image m_reviveBtn_Red;

    [SerializeField]
    private Text m_reviveText;

    [SerializeField]
    private GameObject m_revivePanel;

    [SerializeField]
    private Text m_repaleyText;

    public System.Action Revive_ReviveEvent;

    public System.Action Revive_OnReviveEnd;

    public System.Action Revive_ContinueGame;

    private string m_text = "第二次机会";

    private string m_retext = "点击重新开始";



    /// <summary>
    /// Seconds to wait after the end-of-countdown tweens start, before Revive_OnReviveEnd is
    /// raised.
    /// </summary>
    private const float m_ActionTime = 1;

    /// <summary>
    /// Fill removed per countdown step: 1 / 0.005 gives 200 steps from full to empty.
    /// </summary>
    private const float m_TimeDown = 0.005f;

    private Tween m_revivePanelTween;
    private Tween m_reviveBtnTween;
    private Tween m_reviveTextTween;
    private Tween m_reviveBtnTween_ToBig;
    private Tween m_revivePanelTween_Yoyo;

    private void OnDisable()
    {
        StopAllCoroutines();
        if (m_revivePanelTween != null)
        {
            m_revivePanelTween.Kill();
        }
        if (m_reviveBtnTween != null)
        {
            m_reviveBtnTween.Kill();
        }
        if (m_reviveTextTween != null)
        {
            m_reviveTextTween.Kill();
        }
        if (m_reviveBtnTween_ToBig != null)
        {
            m_reviveBtnTween_ToBig.Kill();
        }
        if (m_revivePanelTween_Yoyo != null)
        {
            m_revivePanelTween_Yoyo.Kill();
        }
    }

    public override void OnAwake()
    {
        m_reviveBtn.onClick.AddListener(() =>
        {
            if (Revive_ReviveEvent != null)
            {
                Revive_ReviveEvent(); ;
            }
        }
        );
        m_continueBtn.onClick.AddListener(() =>
        {
            if (Revive_ContinueGame != null)
            {
                Revive_ContinueGame();
            }
        }
        );
        LanguageMananger.Get(m_reviveText, m_text);
        LanguageMananger.Get(m_repaleyText, m_retext);
    }

    public void OnOpenPanel()
    {
        gameObject.SetActive(true);
        m_continueBtn.gameObject.SetActive(true);
        transform.localPosition = Vector3.zero;
        transform.SetAsLastSibling();
        // Scale, fill and alpha are restored on every open because the previous countdown left
        // them enlarged, empty and faded.
        m_revivePanel.transform.localScale = Vector3.one;
        m_reviveBtn_Red.fillAmount = 1f;
        m_reviveBtn.transform.localScale = Vector3.one;
        m_reviveBtn.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        m_reviveText.GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f);
        // From() animates from scale 0 up to the scale just set, 1, over 0.5 s.
        m_reviveBtnTween_ToBig = m_revivePanel.transform.DOScale(0f, 0.5f).From();

        // Twelve yoyo loops of 0.4 s each pulse the button for 4.8 s, starting after the 0.5 s
        // pop-in.
        m_revivePanelTween_Yoyo = m_reviveBtn.transform.DOScale(1.2f, 0.4f).SetLoops(12, LoopType.Yoyo).SetDelay(0.5f);
        StartCoroutine(ReviveTimeDown());
    }

    IEnumerator ReviveTimeDown()
    {

        // Each pass waits at least 0.01 s of real time and resumes no sooner than the next frame.
        // The 200 steps therefore take at least 2 s, longer at normal frame rates, and keep
        // running even when time scale is zero.
        while (true)
        {
            m_reviveBtn_Red.fillAmount -= m_TimeDown;
            if (m_reviveBtn_Red.fillAmount <= 0)
            {
                m_continueBtn.gameObject.SetActive(false);

                // SetUpdate(true) lets these one-second tweens run on unscaled time, matching the
                // realtime waits.
                m_reviveBtnTween = m_reviveBtn.GetComponent<Image>().DOFade(0, 1f).SetUpdate(true);
                m_reviveTextTween = m_reviveText.GetComponent<Text>().DOFade(0, 1f).SetUpdate(true);
                m_revivePanelTween = m_revivePanel.transform.DOScale(1.5f, 1f).SetUpdate(true);
                yield return new WaitForSecondsRealtime(m_ActionTime);
                break;
            }

            yield return new WaitForSecondsRealtime(0.01f);
        }

        // Reached only after the countdown ends. If the panel is disabled first, the coroutine is
        // stopped and this callback never fires.
        if (Revive_OnReviveEnd != null)
        {
            Revive_OnReviveEnd();
        }
    }

}
