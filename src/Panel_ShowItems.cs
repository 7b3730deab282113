/*
 * Detail popup for a single item. InitData forwards the buy, back and video buttons to callbacks
 * and scales the button layer by aspect ratio. Callers fill ID, Number, Title and similar
 * properties before opening. PrePareOpen then shows the video button only for a few ids, formats
 * the description with Number, and picks a 1-based icon from m_sprites. Closing raises
 * ShowItems_OnClose.
 */
using UnityEngine;
using UnityEngine.UI;

public enum ItemType
{
    Ball,
    Ring
}

public class Panel_ShowItems : PanelView
{

    [SerializeField]
    private Button m_buyButton;
    [SerializeField]
    private Button m_backButton;
    [SerializeField]
    private Button m_lookButton;

    [SerializeField]
    private Image m_icon;

    [SerializeField]
    private Text m_title;

    [SerializeField]
    private Text m_describe;

    [SerializeField]
    private Text m_process;

    [SerializeField]
    private Text m_price;

    [SerializeField]
    private Sprite[] m_sprites;

    [SerializeField]
    private Transform m_BtnLayer;

    private int id;

    private ItemType m_ItemType;

    private bool lookVideo;

    private bool isEffectPanel;

    private string number;

    public System.Action ShowItems_buy;

    public System.Action ShowItems_OnClose;

    public System.Action ShowItems_back;

    public System.Action ShowItems_Video;

    private string m_video = "金币不足";

    /// <summary>
    /// Used as the {0}-style argument when PrePareOpen formats the description.
    /// </summary>
    public string Number { get => number; set => number = value; }
    public string Title { set => m_title.text = value; }
    public string Describe { get => m_describe.text; set => m_describe.text = value; }
    public string Process { set => m_process.text = value; }
    public int ID { get => id; set => id = value; }
    public ItemType itemType { get => m_ItemType; set => m_ItemType = value; }
    /// <summary>
    /// Stored only as the label's text, so reading it parses that text back into an int.
    /// </summary>
    public int Price { get => int.Parse(m_price.text); set => m_price.text = value.ToString(); }
    public bool IsLookVideo { get => lookVideo; set => lookVideo = value; }
    public bool IsEffectPanel { get => isEffectPanel; set => isEffectPanel = value; }

    protected override void InitData()
    {
        m_buyButton.onClick.AddListener(() =>
        {
            if (ShowItems_buy != null)
            {
                ShowItems_buy();
            }
        }
        );

        m_backButton.onClick.AddListener(() =>
        {
            if (ShowItems_back != null)
            {
                ShowItems_back();
            }
        }
        );

        m_lookButton.onClick.AddListener(() =>
        {
            if (ShowItems_Video != null)
            {
                ShowItems_Video();
            }
        }
        );

        // Same aspect rule as the other panels: above 0.65 width/height, the buttons are drawn at
        // 0.7 scale.
        float ratio = Screen.width * 1.0f / Screen.height;
        m_BtnLayer.localScale = Vector3.one * (ratio > 0.65f ? 0.7f : 1f);
    }

    protected override void PrePareOpen()
    {

        // Only ids 7, 11 and 35 offer the video button; every other id hides it.
        if (id == 7 || id == 11 || id == 35)
        {
            m_lookButton.gameObject.SetActive(true);
        }
        else
        {
            m_lookButton.gameObject.SetActive(false);
        }

        // The text LanguageMananger.GetData returns for the label's current text is used as the
        // format string, with Number as its argument. The result is then written back into the
        // label.
        Describe = string.Format(LanguageMananger.GetData(m_describe, m_describe.text), Number);

        // An id of 0 or below keeps whatever icon was shown before.
        if (id <= 0)
        {
            return;
        }
        // IDs are 1-based: ID 3 uses m_sprites[2], so m_sprites needs at least ID entries.
        m_icon.sprite = m_sprites[ID - 1];
        m_icon.SetNativeSize();
    }

    protected override void OnClose()
    {
        if (ShowItems_OnClose != null)
        {
            ShowItems_OnClose();
        }
    }
}
