/*
 * Drives the challenge level-select screen. It shows coin and finished-level counts, and it shows
 * the backdrop beneath itself on Show and hides it on close. It raises Challenge_Close from the
 * close button and Challenge_OnClose after closing. A reset flag decides whether opening scrolls
 * back to the top.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Panel_Challenge : PanelView
{
    [SerializeField]
    Button m_closeBtn;
    [SerializeField]
    Text m_coin;
    [SerializeField]
    Text m_finishLevels;
    [SerializeField]
    ScrollRect m_scrollRect;
    [SerializeField]
    Transform m_BtnLayer;

    /// <summary>
    /// Starts false, so the first open keeps the scroll position; OnOpen then sets it true, and
    /// other code can set it false to skip one reset.
    /// </summary>
    private bool m_reset;
    public LevelInfo[] levels;
    public int CoinText
    {
        set { m_coin.text = value.ToString(); }
    }
    public int LevelText
    {
        // Shows progress against the size of levels, e.g. 12 with 30 entries gives "12/30".
        set { m_finishLevels.text = value.ToString()+"/"+levels.Length; }
    }
    public bool Reset
    {
        get { return m_reset; }
        set { m_reset = value; }
    }
    public Action Challenge_Close;
    public Action Challenge_OnClose;
    protected override void InitData()
    {
        m_closeBtn.onClick.AddListener(()=>
        {
            if (Challenge_Close != null)
                Challenge_Close();
        });
        // Aspect width/height: 1080x1920 gives 0.5625 and keeps scale 1, while 1536x2048 gives
        // 0.75 and shrinks the buttons to 0.7.
        float scale = Screen.width*1f / Screen.height;
        m_BtnLayer.localScale = Vector3.one * (scale > 0.65f ? 0.7f : 1f);
    }

    protected override void OnOpen()
    {
        Debug.Log("重置："+Reset);
        GetComponent<ShowLevels>().ShowStart();
        if (Reset)
        {
            // A vertical scrollbar value of 1 is the top of the list.
            m_scrollRect.verticalScrollbar.value = 1;
        }
        Reset = true;
    }
    protected override void OnClose()
    {
        base.OnClose();
        GetComponent<ShowLevels>().Hide();
        Panel_BG.Hide();
        if (Challenge_OnClose != null)
            Challenge_OnClose();
    }
    public override void Show()
    {
        base.Show();
        Panel_BG.Show();
        transform.SetAsLastSibling();
    }
    public override void Hide()
    {
        base.Hide();
    }
}
