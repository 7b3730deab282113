/*
 * Keeps one shared full-screen backdrop that other panels can show, hide or place beneath
 * themselves through static calls. Awake stores the latest instance in a static field. Every
 * static method does nothing while no instance has woken.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class PanelDetail
{
    public PanelType type;
    public PanelView panel;
    public float delayTime;
    [HideInInspector]
    public bool isLoadDone;
}

public class Panel_BG : MonoBehaviour
{
    private static Panel_BG _instance;
    private void Awake()
    {
        _instance = this;
    }
    public static void Hide()
    {
        if (_instance == null)
            return;
        _instance.gameObject.SetActive(false);
    }
    public static void Show()
    {
        if (_instance == null)
            return;
        // Moving the backdrop to the last sibling draws it above the other children of its parent.
        _instance.transform.SetAsLastSibling();
        _instance.gameObject.SetActive(true);
    }
    /// <summary>
    /// The backdrop goes to the end first and the panel after it, so the panel always ends up drawn
    /// just above the backdrop; isShow only decides whether the backdrop itself stays visible.
    /// </summary>
    public static void HideSecondary(PanelView _panel, bool isShow = true)
    {
        if (_instance == null)
            return;
        _instance.transform.SetAsLastSibling();
        _instance.gameObject.SetActive(isShow);
        if (!_panel.gameObject.activeInHierarchy)
        {
            _panel.gameObject.SetActive(true);
        }
        _panel.transform.SetAsLastSibling();
    }
}
