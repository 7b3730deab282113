/*
 * Represents one level button. Awake shows id as the label, forwards clicks to Level_ClickLevelBtn
 * and turns describe into localized text. UpdateInfo hides the finish and new markers according to
 * isFinish and playTimes, which callers set beforehand.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LevelInfo : MonoBehaviour {

    [HideInInspector]
    public string Number;
    [SerializeField]
    private Image m_newImgae;
    [SerializeField]
    private Image m_finishImage;
    [SerializeField]
    private Button m_levelBtn;
    [SerializeField]
    private Text m_levelText;
    public int id;

    public System.Action Level_ClickLevelBtn;

    [HideInInspector]
    public bool isFinish;
    [HideInInspector]
    public int playTimes;

    public string describe;

    void Awake()
    {
        m_levelBtn.onClick.AddListener(() =>
        {
            if (Level_ClickLevelBtn != null) Level_ClickLevelBtn();
        });
        m_levelText.text = id.ToString();
        if (describe != null)
        {
            // describe is used as the lookup id, and the result is formatted with Number. For
            // example, a localized "Level {0}" with Number "7" becomes "Level 7". This runs once,
            // in Awake, so LanguageMananger must already be set up.
            describe = string.Format(LanguageMananger.Get(describe), Number);
        }
    }

    public void UpdateInfo()
    {
        if (isFinish)
        {
            m_finishImage.gameObject.SetActive(false);
        }
        if (playTimes >= 1)
        {
            m_newImgae.gameObject.SetActive(false);
        }
    }
}
