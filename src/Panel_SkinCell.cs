/*
 * ItemDetail holds one skin's serialised shop data: price, unlock rule and level, sprites and
 * particle prefabs. Panel_SkinCell shows one such item: Awake forwards its button to Item_OnClick
 * and prints the price. UpdateInfo turns the four public state flags into the wear layer, lock
 * mask and "new" badge. Callers set the flags and then call UpdateInfo, since the flags alone
 * change nothing on screen.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 皮肤信息
/// </summary>
[System.Serializable]
public class ItemDetail
{
    public int id;
    public int price;
    public string unlockCondition;

    public UnlockType unlockType;

    public int unlockLevel;

    /// <summary>
    /// 皮肤列表
    /// </summary>
    public Sprite[] skins;

    /// <summary>
    /// 粒子效果预设
    /// </summary>
    public Particle[] particles;
}

public class Panel_SkinCell : MonoBehaviour
{

    public ItemDetail m_Detail;

    [SerializeField]
    private Button m_Button;

    [SerializeField]
    private GameObject m_WearLayer;

    [SerializeField]
    private GameObject m_Mask;

    [SerializeField]
    private GameObject m_New;

    [SerializeField]
    private Text m_price;

    [HideInInspector]
    public bool m_IsBought;

    [HideInInspector]
    public bool m_IsWore;

    [HideInInspector]
    public bool m_IsChecked;

    [HideInInspector]
    public bool m_IsUnLocked;

    [HideInInspector]
    public string unlockContext;

    public System.Action Item_OnClick;

    private void Awake()
    {
        // The button is optional; without one, the cell still shows its price but cannot be
        // clicked.
        if (m_Button != null)
        {
            m_Button.onClick.AddListener(() =>
            {
                if (Item_OnClick != null)
                {
                    Item_OnClick();
                }
            }
            );
        }
        m_price.text = m_Detail.price.ToString();
    }

    public void UpdateInfo()
    {
        m_WearLayer.SetActive(m_IsWore);
        // Example: bought and not yet checked shows no mask and the New badge. Not bought, not
        // unlocked and not worn shows the mask and no badge.
        if (m_IsBought || m_IsUnLocked)
        {
            m_Mask.SetActive(false);
            m_New.SetActive(!m_IsChecked);
        }
        else
        {
            m_Mask.SetActive(!m_IsWore);
            m_New.SetActive(false);
        }
    }

}
