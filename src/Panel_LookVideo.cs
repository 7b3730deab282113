/*
 * Prompts the player to watch a video, with look and back buttons whose clicks go to Action fields
 * checked for null. InitData wires them, localizes the prompt text and scales the button layer by
 * aspect ratio. Every close raises LookVideo_OnClose.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Panel_LookVideo : PanelView
{
    [SerializeField]
    Button m_lookButton;
    [SerializeField]
    Button m_backButton2;
    [SerializeField]
    Text m_VideoText;
    [SerializeField]
    Transform m_BtnLayer;

    public Action LookVideo_back;
    public Action LookVideo_Video;
    public Action LookVideo_OnClose;

    private bool lookVideo;

    private bool backToSkin;

    /// <summary>
    /// Plain stored flags; nothing in this class reads them.
    /// </summary>
    public bool IsLookVideo
    {
        get { return lookVideo; }
        set { lookVideo = value; }
    }
    public bool IsBackToSkin
    {
        get { return backToSkin; }
        set { backToSkin = value; }
    }

    string m_video = "金币不足";
    protected override void InitData()
    {
        m_lookButton.onClick.AddListener(()=>
        {
            if (LookVideo_Video != null)
                LookVideo_Video();
        });
        m_backButton2.onClick.AddListener(()=>
        {
            if (LookVideo_back != null)
                LookVideo_back();
        });
        LanguageMananger.Get(m_VideoText, m_video);
        float scale = Screen.width*1f / Screen.height;
        m_BtnLayer.localScale = Vector3.one * (scale > 0.65f ? 0.7f : 1f);
    }

    protected override void OnClose()
    {
        // Unlike the fail and level panels, this callback runs on every close with no flag to
        // suppress it.
        if (LookVideo_OnClose != null)
            LookVideo_OnClose();
    }
}
