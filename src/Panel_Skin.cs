/*
 * Skin shop hub panel. InitData forwards the close, ball, ring, effect and coin buttons to
 * callbacks and scales the button layer on wide screens. Coin and Process are write-only setters
 * that format text labels. On close, the panel runs the base close, hides the ShowLevels component
 * of the sub-panel picked by panelId (unless it is the effect panel at index 2), and then raises
 * Skin_OnClose.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_Skin : PanelView {

    [SerializeField]
    private Button m_closeBtn;

    [SerializeField]
    private Button m_ballBtn;

    [SerializeField]
    private Button m_ringBtn;

    [SerializeField]
    private Button m_effectBtn;

    [SerializeField]
    private Button m_coinBtn;

    [SerializeField]
    private Text m_coin;

    [SerializeField]
    private Text m_process;

    [SerializeField]
    private Transform m_BtnLayer;

    public GameObject[] ItemIcon;

    /// <summary>
    /// 0-m_BallPanel,1-m_RingPanel,2-m_EffectPanel
    /// </summary>
    public GameObject[] ItemPanel;

    [HideInInspector]
    public int panelId = -1;

    public BallSkinInfo[] ballsInfo;

    public RingSkinInfo[] ringsInfo;

    public SellInfo[] sellInfo;

    public EffectSkinInfo effectsInfo;



    public System.Action Skin_ClickClose;

    public System.Action Skin_OnClose;

    public System.Action Skin_ClickBallBtn;

    public System.Action Skin_ClickRingBtn;

    public System.Action Skin_ClickEffectBtn;

    public System.Action Skin_ClickCoinBtn;

    public int Coin { set { m_coin.text = value.ToString(); } }

    /// <summary>
    /// AllNum is read when this is set, so set AllNum first. Example: AllNum 20, then Process = 5,
    /// shows "5/20".
    /// </summary>
    public int Process { set { m_process.text = value.ToString() + "/" + AllNum; } }

    private bool isToInGame;
    public bool ToInGame { get => isToInGame; set => isToInGame = value; }

    private int allNum;

    public int AllNum { get => allNum; set => allNum = value; }

    protected override void InitData()
    {
        m_closeBtn.onClick.AddListener(() =>
        {
            if (Skin_ClickClose != null)
            {
                Skin_ClickClose();
            }
        }
        );

        m_ballBtn.onClick.AddListener(() =>
        {
            if (Skin_ClickBallBtn != null)
            {
                Skin_ClickBallBtn();
            }
        }
        );

        m_ringBtn.onClick.AddListener(() =>
        {
            if (Skin_ClickRingBtn != null)
            {
                Skin_ClickRingBtn();
            }
        }
        );

        m_effectBtn.onClick.AddListener(() =>
        {
            if (Skin_ClickEffectBtn != null)
            {
                Skin_ClickEffectBtn();
            }
        }
        );

        m_coinBtn.onClick.AddListener(() =>
        {
            if (Skin_ClickCoinBtn != null)
            {
                Skin_ClickCoinBtn();
            }
        }
        );

        // Above a 0.65 width/height ratio the button layer is scaled to 0.7, otherwise 1.
        float ratio = Screen.width * 1.0f / Screen.height;
        m_BtnLayer.localScale = Vector3.one * (ratio > 0.65f ? 0.7f : 1f);
            }
    protected override void OnClose()
    {
        base.OnClose();

        // Index 2 is the effect panel, which is left alone. The ball and ring panels get
        // ShowLevels.Hide().
        if (panelId != 2)
        {
            ItemPanel[panelId].GetComponent<ShowLevels>().Hide();
        }

        if (Skin_OnClose != null)
        {
            Skin_OnClose();
        }
    }

}
