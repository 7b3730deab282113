/*
 * Sets the character's body sprite and face. A skin entry is chosen from the serialized
 * PlayerSprite array by string id, and the face switches between sad and common sprites. The face
 * is hidden for skins marked special.
 */
using UnityEngine;

public class PlayerAvatar : MonoBehaviour
{
    [SerializeField]
    private PlayerSprite[]          m_PayerSprites;

    [SerializeField]
    private Sprite                  m_PlayerFaceSad;
    [SerializeField]
    private Sprite                  m_PlayerFaceCommon;

    [SerializeField]
    private SpriteRenderer          m_PlayerFace;
    [SerializeField]
    private SpriteRenderer          m_Player;
    [SerializeField]
    private PlayerView              m_PlayerView;

    private bool                    m_IsSad;
    private PlayerSprite            m_PlayerSprite;

    public PlayerView               playerView { get { return m_PlayerView; } }
    public SpriteRenderer           player { get { return m_Player; } }

    /// <summary>
    /// Returns the cached entry when its id matches; otherwise it caches and returns the first
    /// match. With no match it returns the previous entry, which may be null, and it never changes
    /// the body sprite.
    /// </summary>
    public PlayerSprite GetPlayerSprite(string id)
    {
        if(m_PlayerSprite != null && m_PlayerSprite.id == id)
        {
            return m_PlayerSprite;
        }

        for(int i = 0; i < m_PayerSprites.Length; i++)
        {
            if(m_PayerSprites[i].id == id)
            {
                m_PlayerSprite = m_PayerSprites[i];
                break;
            }
        }

        return m_PlayerSprite;
    }

    public void CheckPlayerSprite(string id)
    {
        Debug.Log("人物皮肤id" + id + "....." + m_PlayerSprite);

        if(m_PlayerSprite!= null)
        {
            // The lookup id is one less than the given one, so "3" selects the entry with id "2";
            // int.Parse throws on a non-numeric id.
            if (m_PlayerSprite.id == (int.Parse(id) - 1).ToString())
            {
                return;
            }
        }

        for (int i = 0; i < m_PayerSprites.Length; i++)
        {
            if(m_PayerSprites[i].id == (int.Parse(id) - 1).ToString())
            {
                m_PlayerSprite = m_PayerSprites[i];
                m_Player.sprite = m_PayerSprites[i].sprite;
                break;
            }
        }

        ShowFace();
        // isInit forces the face sprite to be written even when the sad flag is already false.
        ChageFace(false, true);
    }

    public void ChageFace(bool isHurt, bool isInit = false)
    {
        if(!isInit && m_IsSad == isHurt)
        {
            return;
        }

        m_IsSad = isHurt;
        m_PlayerFace.sprite = (m_IsSad) ? m_PlayerFaceSad : m_PlayerFaceCommon;
    }

    public void ShowFace()
    {
        m_PlayerFace.gameObject.SetActive(!m_PlayerSprite.isSpecial);
    }
}
