/*
 * Drives a shop panel for particle effects. Awake wires the four buttons to public actions whose
 * handlers the caller supplies. UpdateShow shows the sub-panel whose ClickType matches
 * CurrentType, copies its price into the coin label and sets the buy and equip buttons from its
 * bought and worn flags. UpdateBtn hides the arrow buttons at the ends of the type list.
 * effectDetail and ShopParticleTypes are serializable records of per-type ids, prices and
 * ownership.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EffectSkinInfo : MonoBehaviour {

    [SerializeField]
    private Text m_coinText;

    /// <summary>
    /// The price lives only in the coin label, so the getter parses that text; int.Parse throws
    /// FormatException on text that is not an integer.
    /// </summary>
    public int Price
    {
        get { return int.Parse(m_coinText.text); }
        set { m_coinText.text = value.ToString(); }
    }

    [SerializeField]
    Button m_rightBtn;
    [SerializeField]
    Button m_leftBtn;

    [SerializeField]
    Button m_buyBtn;
    [SerializeField]
    Button m_equipBtn;

    private ParticleType m_currentType;
    private ParticleColor m_currentColor;

    public System.Action Effect_Buy;
    public System.Action Effect_Equip;
    public System.Action Effect_Right;
    public System.Action Effect_Left;

    public ParticleColor CurrentColor
    {
        get { return m_currentColor; }
        set { m_currentColor = value; }
    }

    public ParticleType CurrentType
    {
        get { return m_currentType; }
        set { m_currentType = value; }
    }

    public Effect_TypePanel[] type;

    private int id;

    public int ID
    {
        get
        {
            return id;
        }

        set
        {
            id = value;
        }
    }

    private void Awake()
    {
        // The null check runs at click time, so the actions may be assigned after Awake.
        m_rightBtn.onClick.AddListener(() =>
        {
            if (Effect_Right != null) Effect_Right();
        });
        m_leftBtn.onClick.AddListener(() =>
        {
            if (Effect_Left != null) Effect_Left();
        });

        m_buyBtn.onClick.AddListener(() =>
        {
            if (Effect_Buy != null) Effect_Buy();
        });
        m_equipBtn.onClick.AddListener(() =>
        {
            if (Effect_Equip != null) Effect_Equip();
        });
    }

    /// <summary>
    /// For example, with 3 types, index 0 hides the left arrow, index 2 hides the right arrow and
    /// index 1 shows both.
    /// </summary>
    public void UpdateBtn(int index)
    {
        m_rightBtn.gameObject.SetActive(index != type.Length - 1);
        m_leftBtn.gameObject.SetActive(index != 0);
    }

    public void UpdateShow()
    {
        for (int i = 0; i < type.Length; i++)
        {
            type[i].gameObject.SetActive(type[i].ClickType == CurrentType);
            if (type[i].ClickType == CurrentType)
            {
                Price = type[i].ColorBtn.price;
                type[i].UpdateMask();
                // Buy shows only while the effect is not bought. Equip shows only when it is
                // bought and not worn, so an owned, worn effect shows neither button.
                m_buyBtn.gameObject.SetActive(!type[i].ColorBtn.isBougth);
                if (type[i].ColorBtn.isBougth)
                    m_equipBtn.gameObject.SetActive(!type[i].ColorBtn.isWore);
                else
                    m_equipBtn.gameObject.SetActive(false);
            }
        }
    }
}

[System.Serializable]
public class effectDetail
{
    public int id;
    public int price;
    [HideInInspector]
    public bool isWore;
    [HideInInspector]
    public bool isBuy;
}
[System.Serializable]
public class ShopParticleTypes
{
    public ParticleType particleType;
    public effectDetail[] detail;
}
