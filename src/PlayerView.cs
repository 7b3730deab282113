/*
 * Player sprite group drawn at depth 0; Hide uses PlayerManager.hideTime, cached once it is
 * positive.
 */
using UnityEngine;

public class PlayerView : SpriteViewGroup {

    private float      m_HideTime;

    public override void Init()
    {
        base.Init();
        SetDepth(0);
    }

    public void Hide(bool isToHide)
    {
        if(m_HideTime <= 0)
        {
            m_HideTime = GameManager.PlayerManager.hideTime;
        }
        this.Hide(isToHide, m_HideTime);
    }
}
