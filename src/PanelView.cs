/*
 * Base for UI panels that slide in from the left and out to the right with DOTween, calling
 * virtual hooks at fixed points. OpenPanel runs PrePareOpen, shows Panel_BG, then slides in and
 * calls OnOpen when the tween ends. ClosePanel slides out, then hides Panel_BG, calls OnClose and
 * deactivates the object.
 */
using DG.Tweening;
using UnityEngine;

public abstract class PanelView : MonoBehaviour {

    [HideInInspector]
    private AudioClip panelMoveAudio;

    public virtual void OpenPanel() {
        PrePareOpen ();
        Panel_BG.Show ();
        ActionIn ();
    }

    protected void ActionIn() {
        GameManager.soundManager.ActionInOutSound ();
        transform.localPosition = new Vector3 (Screen.width * -1, 0, 0);
        if (!gameObject.activeInHierarchy) {
            gameObject.SetActive (true);
        }
        // SetUpdate(true) runs the tween on unscaled time, so it plays even when Time.timeScale is
        // 0.
        transform.DOLocalMoveX (0, 0.5f).SetEase (Ease.OutBack).OnComplete (() => {
            OnOpen ();
        }).SetUpdate(true);
        // Moves the panel last among its siblings so it draws above them.
        transform.SetAsLastSibling ();
    }

    protected void ActionOut() {
        GameManager.soundManager.ActionInOutSound ();
        transform.DOLocalMoveX (Screen.width, 0.5f).SetEase (Ease.InBack).OnComplete (() => {
            Panel_BG.Hide ();
            OnClose ();
            gameObject.SetActive (false);
        }).SetUpdate(true);
    }

    public virtual void ClosePanel() {
        ActionOut ();
    }

    public virtual void Hide() {
        gameObject.SetActive (false);
    }

    public virtual void Show() {
        gameObject.SetActive (true);
    }

    protected virtual void InitData() {

    }

    public virtual void OnAwake() {
        InitData ();
    }

    public virtual void OnStart() {

    }

    protected virtual void PrePareOpen() {

    }

    protected virtual void OnOpen() {

    }

    protected virtual void OnClose() {

    }

    public void ShowBg() {
        Panel_BG.Show ();
        transform.SetAsLastSibling ();
    }
}
