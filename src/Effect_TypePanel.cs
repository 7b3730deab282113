/*
 * Connects six colour buttons to one EffectSkinInfo. In Start, each button's OnClick gets a
 * handler that checks the button's id against the skin's current ID. If they differ, the handler
 * copies the button's particle colour and id into the skin, records the button in ColorBtn and
 * raises Btn_Click. Clicking the colour that is already selected returns early, so Btn_Click fires
 * only on a real change. UpdateMask only reads each button's isWore flag to show or hide its mask;
 * it never sets the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class Effect_TypePanel : MonoBehaviour
{

    [SerializeField]
    private ParticleType m_particleType;

    public ParticleType ClickType
    {
        get { return m_particleType; }
    }

    [SerializeField]
    private EffectSkinInfo m_skin;

    /// <summary>
    /// Last colour button chosen through a click handler, or whatever a caller assigned through
    /// ColorBtn; it stays null until one of those happens.
    /// </summary>
    private Effect_ColorBtn m_color;

    public Effect_ColorBtn ColorBtn
    {
        get { return m_color; }
        set { m_color = value; }
    }

    public Effect_ColorBtn m_Yellow;

    public Effect_ColorBtn m_Red;

    public Effect_ColorBtn m_Blue;

    public Effect_ColorBtn m_Purple;

    public Effect_ColorBtn m_Green;

    public Effect_ColorBtn m_Modular;

    public System.Action Btn_Click;

    /// <summary>
    /// The handlers are assigned with "=", not added, so each button's OnClick holds only this
    /// handler. All six button fields must be set in the Inspector or Start fails on the first null
    /// one.
    /// </summary>
    private void Start()
    {
        m_Yellow.OnClick = () =>
          {
              // Example: with skin ID 3, clicking a button whose id is 3 stops here, so the skin,
              // ColorBtn and Btn_Click are all left untouched.
              if (m_skin.ID == m_Yellow.id)
              {
                  return;
              }
              m_skin.CurrentColor = m_Yellow.particleColor;
              m_skin.ID = m_Yellow.id;
              m_color = m_Yellow;
              if (Btn_Click != null)
              {
                  Btn_Click();
              }
          };

        m_Red.OnClick = () =>
        {
            if (m_skin.ID == m_Red.id)
            {
                return;
            }
            m_skin.CurrentColor = m_Red.particleColor;
            m_skin.ID = m_Red.id;
            m_color = m_Red;
            if (Btn_Click != null)
            {
                Btn_Click();
            }
        };

        m_Blue.OnClick = () =>
        {
            if (m_skin.ID == m_Blue.id)
            {
                return;
            }
            m_skin.CurrentColor = m_Blue.particleColor;
            m_skin.ID = m_Blue.id;
            m_color = m_Blue;
            if (Btn_Click != null)
            {
                Btn_Click();
            }
        };

        m_Purple.OnClick = () =>
        {
            if (m_skin.ID == m_Purple.id)
            {
                return;
            }
            m_skin.CurrentColor = m_Purple.particleColor;
            m_skin.ID = m_Purple.id;
            m_color = m_Purple;
            if (Btn_Click != null)
            {
                Btn_Click();
            }
        };

        m_Green.OnClick = () =>
        {
            if (m_skin.ID == m_Green.id)
            {
                return;
            }
            m_skin.CurrentColor = m_Green.particleColor;
            m_skin.ID = m_Green.id;
            m_color = m_Green;
            if (Btn_Click != null)
            {
                Btn_Click();
            }
        };

        m_Modular.OnClick = () =>
        {
            if (m_skin.ID == m_Modular.id)
            {
                return;
            }
            m_skin.CurrentColor = m_Modular.particleColor;
            m_skin.ID = m_Modular.id;
            m_color = m_Modular;
            if (Btn_Click != null)
            {
                Btn_Click();
            }
        };
    }

    /// <summary>
    /// Shows each mask only while its button's isWore is true. Call this after those flags change,
    /// because nothing here updates them.
    /// </summary>
    public void UpdateMask()
    {
        m_Yellow.mask.SetActive(m_Yellow.isWore);
        m_Red.mask.SetActive(m_Red.isWore);
        m_Blue.mask.SetActive(m_Blue.isWore);
        m_Purple.mask.SetActive(m_Purple.isWore);
        m_Green.mask.SetActive(m_Green.isWore);
        m_Modular.mask.SetActive(m_Modular.isWore);
    }

}
