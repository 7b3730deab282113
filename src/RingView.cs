/*
 * Hides the ring's sprites over a duration read once from the stage manager and cached; -1 marks
 * it as not yet read. Die is a full hide.
 */
using UnityEngine;

public class RingView : SpriteViewGroup {

    private float m_HideTime = -1;

    public void Hide(bool isToHide)
    {
        if(m_HideTime < 0)
        {
            m_HideTime = GameManager.StageManager.hideTime;
        }
        this.Hide(isToHide, m_HideTime);
    }

    public void Die()
    {
        Hide(true);
    }
    
}
