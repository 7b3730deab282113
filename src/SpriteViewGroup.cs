/*
 * Fades and scales a whole sprite hierarchy as one unit, relative to a baseline taken on the first
 * Init: each SpriteRenderer's original color and the object's local scale. The alpha and scale
 * properties apply changes at once. FadeTO and ScaleTo animate them with DOTween and keep the
 * tweens, so later Init calls can kill them before restoring the baseline. Alpha multiplies each
 * sprite's original alpha, so a sprite authored at half alpha stays half as opaque as the rest.
 */
using DG.Tweening;

using System.Collections.Generic;
using UnityEngine;

public class SpriteViewGroup : MonoBehaviour
{
    /// <summary>
    /// Holds the baseline x and y only; every scale write here forces z to 1.
    /// </summary>
    protected Vector2 m_ScaleCore;
    protected float m_Alpha;
    protected float m_Scale;
    protected int m_Count;
    /// <summary>
    /// This list runs parallel to m_Colors, so index i in each refers to the same sprite and its
    /// original color.
    /// </summary>
    protected List<SpriteRenderer> m_Sprites;
    protected List<Color> m_Colors;
    private bool m_IsInited = false;
    private Tween m_ScaleTween;
    private Tween[] m_FadeTween;
    public virtual void Init()
    {
        // Running tweens are killed before the reset so they cannot overwrite the restored values.
        if (m_ScaleTween != null)
        {
            m_ScaleTween.Kill();
        }
        if (m_FadeTween != null && m_FadeTween.Length > 0)
        {
            for(int i=0;i<m_FadeTween.Length;i++)
            {
                m_FadeTween[i].Kill();
            }
        }
        m_ScaleTween = null;
        m_FadeTween = null;
        // Only the first Init scans the hierarchy, so sprites added later are missed until
        // UpdateSprites runs again.
        if(m_IsInited == true)
        {
            ResetToCore();
        }
        else
        {
           UpdateSprites();
        }
    }

    public virtual void UpdateSprites()
    {
        m_Count = 0;
        m_Sprites = new List<SpriteRenderer>();
        m_Colors = new List<Color>();
        CheckAllSprite(this.transform, m_Sprites, m_Colors);
        m_Count = m_Sprites.Count;

        // The baseline is whatever the scale is now, so calling this mid-tween captures the
        // in-between size.
        m_ScaleCore = this.transform.localScale;
        m_Alpha = 1;
        m_Scale = 1;
        m_IsInited = true;
    }
    /// <summary>
    /// 更新所有的子Sprite
    /// </summary>
    private void CheckAllSprite(Transform father, List<SpriteRenderer> spriteList, List<Color> colorList)
    {
        // The walk is depth-first, parent before children, and GetChild includes inactive
        // children; only the first SpriteRenderer on each object is taken.
        SpriteRenderer sprite = father.GetComponent<SpriteRenderer>();
        if (sprite != null)
        {
            spriteList.Add(sprite);
            colorList.Add(sprite.color);
        }

        int len = father.childCount;
        if (len != 0)
        {
            for (int i=0;i<len;i++)
            {
                CheckAllSprite(father.GetChild(i), spriteList, colorList);
            }
        }
    }

    /// <summary>
    /// 重设属性
    /// </summary>
    public virtual void ResetToCore()
    {
        Color temp;
        for (int i = 0; i < m_Count; i++)
        {
            temp = m_Colors[i];
            m_Sprites[i].color = new Color(temp.r, temp.g, temp.b, temp.a);
        }
        transform.localScale = new Vector3(m_ScaleCore.x, m_ScaleCore.y, 1);
        m_Alpha = 1;
        m_Scale = 1;
    }

    /// <summary>
    /// 缩放到
    /// </summary>
    public virtual void ScaleTo(float scale,float time)
    {
        // The target is relative to the baseline, and m_Scale is left unchanged: with a baseline
        // of (2, 2) and a scale of 1.5, the target is (3, 3, 1).
        Vector3 target = new Vector3(m_ScaleCore.x * scale, m_ScaleCore.y * scale, 1);
        m_ScaleTween=transform.DOScale(target, time);
    }

    /// <summary>
    /// 淡出到
    /// </summary>
    public virtual void FadeTO(float alpha,float time)
    {
        m_Alpha = alpha;
        // Earlier fades are killed so they cannot overwrite this one or a later reset.
        KillFade();
        // The tween array is reallocated only when the sprite count has changed since the last
        // fade.
        if (m_FadeTween == null || m_FadeTween.Length != m_Count)
        {
            m_FadeTween = new Tween[m_Count];
        }
        for (int i = 0; i < m_Count; i++)
        {
            // Each sprite's target scales its original alpha, and alpha is not clamped here: an
            // original of 0.8 with alpha 0.5 fades to 0.4.
            m_FadeTween[i] = m_Sprites[i].DOFade(m_Colors[i].a * alpha, time);
        }
    }

    private void KillFade()
    {
        if (m_FadeTween != null)
        {
            for (int i = 0; i < m_FadeTween.Length; i++)
            {
                m_FadeTween[i].Kill();
            }
        }
    }

    #region 透明度
    public virtual float alpha
    {
        get
        {
            return m_Alpha;
        }
        set
        {
            // The value is clamped to 0..1, so 1.4 becomes 1; running fade tweens are not killed
            // here and keep writing colors.
            m_Alpha = value > 1 ? 1 : value;
            m_Alpha = m_Alpha < 0 ? 0 : m_Alpha;
            Color temp;
            for (int i = 0; i < m_Count; i++)
            {
                temp = m_Colors[i];
                m_Sprites[i].color = new Color(temp.r, temp.g, temp.b, temp.a * m_Alpha);
            }
        }
    }
    #endregion

    #region 大小
    public virtual float scale
    {
        get
        {
            return m_Scale;
        }
        set
        {
            m_Scale = value;
            // The value is not clamped, and a running ScaleTo tween is not killed, so it keeps
            // writing the scale.
            transform.localScale = new Vector3(m_ScaleCore.x * m_Scale, m_ScaleCore.y * m_Scale, 1);
        }
    }
    #endregion

    #region 隐藏
    public virtual void Hide(bool isToHide, float time)
    {
        if(isToHide)
        {
            FadeTO(0, time);
        }
        else
        {
            // Showing is immediate: the time argument is ignored and running fade tweens are
            // killed.
            KillFade();
            alpha = 1;
        }
    }
    #endregion

    #region 深度
    public virtual void SetDepth(float depth)
    {
        Vector3 V3 = transform.localPosition;
        // Only the local z changes; x and y are kept.
        transform.localPosition = new Vector3(V3.x, V3.y, depth);
    }
    #endregion
}
