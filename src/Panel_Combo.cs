/*
 * Pops up a combo counter built from two digit images. Awake records the instance in a static
 * field and hides it. ShowIt routes through that stored instance, so any reference triggers the
 * same popup. Each call kills the running animation, rebuilds the digits, then scales the counter
 * in, moves it up and hides it again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Panel_Combo : PanelView
{
    [SerializeField]
    Image m_number1;
    [SerializeField]
    Image m_number2;
    [SerializeField]
    Image m_title;
    [SerializeField]
    Image m_x;
    [SerializeField]
    Sprite[] m_sprites;
    RectTransform trans;

    Tweener _tweener;

    static Panel_Combo instance;
    private void Awake()
    {
        instance = this;
        trans = transform as RectTransform;
        gameObject.SetActive(false);
    }
    /// <summary>
    /// m_sprites holds the ten digit images, so two digits show 0 to 99; a longer streak shows 99.
    /// </summary>
    void Show(int num)
    {
        // Killing the old chain stops its completion callback from hiding the counter in the
        // middle of this new popup.
        if (_tweener != null)
        {
            _tweener.Kill();
        }
        // Starting at zero scale at the anchor centre lets the scale tween pop it in from nothing.
        trans.localScale = Vector3.zero;
        trans.anchoredPosition = Vector2.zero;
        trans.SetAsLastSibling();
        //加载数字
        num = Mathf.Min(num, 99);
        if (num < 10)
        {
            m_number1.sprite = m_sprites[num];
            m_number2.gameObject.SetActive(false);
        }
        else
        {
            m_number2.gameObject.SetActive(true);
            // Tens and units digits: 37 shows sprite 3 then sprite 7; a lone digit such as 5 hides
            // the second image.
            int rank = num / 10;
            m_number1.sprite = m_sprites[rank];
            rank = num % 10;
            m_number2.sprite = m_sprites[rank];
        }
        //出现效果   缩放 -> 运动

        _tweener = trans.DOScale(1, 0.3f).SetEase(Ease.OutBack).OnComplete(()=>
        {
            // After a 0.3 s pause it moves to world Y 2 over 0.7 s and deactivates.
            // SetUpdate(true) keeps both tweens running while Time.timeScale is zero.
            _tweener = trans.DOMoveY(2, 0.7f).SetEase(Ease.InBack).OnComplete(() =>
            {
                _tweener = null;
                trans.gameObject.SetActive(false);
            }).SetDelay(0.3f).SetUpdate(true);
        }).SetUpdate(true);
    }
    /// <summary>
    /// Forwards to the static instance rather than to this object.
    /// </summary>
    public void ShowIt(int i)
    {
        instance.gameObject.SetActive(true);
        instance.Show(i);
    }
    
}
