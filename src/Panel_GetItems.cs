/*
 * Shows a reward popup in two modes chosen by ShowItem. Coin mode scales a small panel in, holds
 * it for 0.5 s, scales it out, raises GetItems_OnClose and deactivates itself. Item mode shows the
 * sprite of the matching item over a background and waits for the back or equip buttons. OnEnable
 * reads the mode that ShowItem stores just before activating the object.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Panel_GetItems : PanelView
{
    [SerializeField]
    Text m_CoinText;
    [SerializeField]
    ItemDetal[] m_Items;
    [SerializeField]
    Transform m_Panel;


    [SerializeField]
    Transform m_ItemsPanel;
    [SerializeField]
    Transform m_BtnLayer;
    [SerializeField]
    Image m_ItemImage;
    [SerializeField]
    Text m_equipText;
    [SerializeField]
    Text m_describText;
    [SerializeField]
    Button m_backBtn;
    [SerializeField]
    Button m_equipBtn;
    [SerializeField]
    Text m_context;
    [SerializeField]
    Image m_bg;
    Tween m_tween;
    /// <summary>
    /// Set by ShowItem before activation so that OnEnable picks the right animation.
    /// </summary>
    bool isShowItem;
    public int NumberText
    {
        set { m_CoinText.text = "x"+value; }
    }
    public string Context
    {
        set { m_context.text = value; }
    }
    public Action GetItems_OnClose;
    
    public Action GetItems_Back;
    public Action GetItems_equip;

    string m_equip ="装备";
    string m_describ = "解锁新皮肤";

    /// <summary>
    /// Wiring happens in Start, not an InitData override, so it runs once on this object's first
    /// activation.
    /// </summary>
    private void Start()
    {
        m_backBtn.onClick.AddListener(()=>
        {
            if (GetItems_Back != null)
                GetItems_Back();
        });
        m_equipBtn.onClick.AddListener(()=>
        {
            if (GetItems_equip != null)
                GetItems_equip();
        });
        m_equip = LanguageMananger.GetData(m_equipText, m_equip);
        m_describ = LanguageMananger.GetData(m_describText, m_describ);
        LanguageMananger.GetFont(m_context);
        float scale = Screen.width*1f / Screen.height;
        m_BtnLayer.localScale = Vector3.one * (scale > 0.65f ? 0.7f : 1f);
    }

    private void OnEnable()
    {
        transform.SetAsLastSibling();
        // Kills any animation left over from an earlier showing so its callbacks cannot close the
        // panel again.
        if (m_tween!=null)
            m_tween.Kill();
        if (isShowItem)
        {
            m_ItemsPanel.localScale = Vector3.zero;
            m_tween = m_ItemsPanel.DOScale(1, 0.3f).SetUpdate(true).SetEase(Ease.OutBack).OnComplete(()=>
            {
                m_tween = null;
            });
        }
        else
        {
            m_Panel.localScale = Vector3.zero;
            m_tween = m_Panel.DOScale(1, 0.3f).SetUpdate(true).SetEase(Ease.OutBack).OnComplete(() =>
            {
                // Coin mode closes itself: 0.3 s in, a 0.5 s delay, 0.3 s out, about 1.1 s in all,
                // then the close callback runs and the object deactivates.
                m_tween = m_Panel.DOScale(0,0.3f).SetUpdate(true).SetDelay(0.5f).OnComplete(()=>
                {
                    if (GetItems_OnClose != null)
                        GetItems_OnClose();
                    m_tween = null;
                    gameObject.SetActive(false);
                });
            });
        }
    }
    /// <summary>
    /// 展示奖励获取面板
    /// </summary>
    public void ShowItem(int num, bool show = true)
    {
        Debug.Log("完成成就id:" + num);
        // Must be stored before SetActive(true) below, because OnEnable runs during that call when
        // the object was inactive and reads this flag.
        isShowItem = show;
        m_Panel.gameObject.SetActive(!isShowItem);
        m_ItemsPanel.gameObject.SetActive(isShowItem);
        m_bg.gameObject.SetActive(isShowItem);
        // If the object is already active, OnEnable does not run again and no new animation
        // starts.
        gameObject.SetActive(true);
        if (isShowItem)
        {
            // Every matching Id overwrites the sprite, so the last match wins; with no match the
            // previous sprite stays.
            for (int i = 0; i < m_Items.Length; i++)
            {
                if (m_Items[i].Id == num)
                {
                    m_ItemImage.sprite = m_Items[i].Sprite;
                    m_ItemImage.SetNativeSize();
                }
            }
        }
        else
        {
            // In coin mode num is the amount, e.g. 50 shows "x50".
            m_CoinText.text ="x"+ num;
        }
    }


}
/// <summary>
/// Links an item Id used by ShowItem to the sprite it displays.
/// </summary>
[System.Serializable]
public class ItemDetal
{
    public int Id;
    public Sprite Sprite;
}
