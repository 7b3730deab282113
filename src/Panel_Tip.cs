/*
 * One on-screen tip used from anywhere through the static Tip method. Awake records the instance,
 * clears the text and hides the object, so Tip works only after that Awake has run. Show cancels
 * any running animation, pops the tip in from scale 0, holds it for half a second, moves it to
 * world Y 2.5 and hides it again. All tweens use unscaled time, so tips still animate while time
 * scale is zero.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Panel_Tip : MonoBehaviour
{

    [SerializeField]
    private Text _tip;

    private RectTransform trans;

    private Tweener _tweener;

    private static Panel_Tip instance;

    void Awake()
    {
        _tip.text = string.Empty;
        instance = this;
        trans = transform as RectTransform;
        this.gameObject.SetActive(false);
    }

    private void Show()
    {
        // Killing the old tween lets a new tip restart the sequence instead of being hidden by the
        // previous one's completion.
        if (_tweener != null)
        {
            _tweener.Kill();
        }

        trans.localScale = Vector3.zero;
        trans.anchoredPosition = Vector2.zero;
        trans.SetAsLastSibling();
        _tweener = trans.DOScale(1, 0.3f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            _tweener = trans.DOMoveY(2.5f, 0.5f).SetDelay(0.5f).SetEase(Ease.InBack).OnComplete(() =>
            {
                _tweener = null;
                trans.gameObject.SetActive(false);
            }).SetUpdate(true);
        }).SetUpdate(true);
    }

    public static void Tip(string desc)
    {
        instance._tip.text = desc;
        instance.gameObject.SetActive(true);
        instance.Show();
    }
}
