/*
 * Shows a level's number and description with start and back buttons, forwarding clicks to Action
 * fields checked for null. Awake wires the buttons, sets fonts and scales the button layer by
 * aspect ratio. OnEnable copies id and describe into the texts, and IsStart gates the close
 * callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Panel_Level : PanelView
{
    public int id;
    public string describe;

    [SerializeField]
    Text m_describeText;
    [SerializeField]
    Text m_idText;
    [SerializeField]
    Button m_startBtn;
    [SerializeField]
    Button m_backBtn;
    [SerializeField]
    GameObject m_bg;
    [SerializeField]
    Transform m_BtnLayer;

    public Action Level_ClickStart;
    public Action Level_ClickBack;
    public Action Level_OnClose;

    /// <summary>
    /// Setting this false skips Level_OnClose for one close; OnClose restores true.
    /// </summary>
    [HideInInspector]
    public bool IsStart=true;
    private void Awake()
    {
        m_startBtn.onClick.AddListener(()=>
        {
            if (Level_ClickStart != null)
                Level_ClickStart();
        });
        m_backBtn.onClick.AddListener(()=>
        {
            if (Level_ClickBack != null)
                Level_ClickBack();
        });
        LanguageMananger.GetFont(m_describeText);
        LanguageMananger.GetFont(m_idText);
        float scale = Screen.width*1f / Screen.height;
        m_BtnLayer.localScale = Vector3.one * (scale > 0.65f ? 0.7f : 1f);
    }
    private void OnEnable()
    {
        // id and describe must be set before the panel is enabled, because they are copied only
        // here.
        m_describeText.text = describe;
        m_idText.text = id.ToString();
    }
    protected override void OnClose()
    {
        if (IsStart&&Level_OnClose != null)
            Level_OnClose();
        IsStart = true;
    }
}
