using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡中的全部Object 以渐变形式显示每一列Object
/// </summary>
public class ShowLevels : MonoBehaviour
{
    public static ShowLevels Instance;

    public List<GameObject> LevelObject;
    public int Column = 3;

    public float PosX = 118;
    public float PosY = -127;

    private int m_overNum = 1;
    private int m_line = 1;

    public float ColumnSpace;
    public float LineSpace;

    public float ShowSpeed = 0.1f;

    private void Awake()
    {
        Instance = this;
        Hide();
    }

    public void ShowStart()
    {
        StartCoroutine(DisplayLevels());
    }

    private IEnumerator DisplayLevels()
    {
        // Extra steps cover the diagonals that start past the last column; e.g. 9 items in 3
        // columns gives 5 diagonal steps, 9 items in 4 columns 5.
        int lineLength = LevelObject.Count / Column + Column - 1;
        for (int i = 1; i <= lineLength; i++)
        {
            int _curNum = i;
            // Walks one diagonal: column i falls while the row rises, so items with equal row plus
            // column show together.
            do
            {
                // Once the start column passes the last one, the diagonal begins at the last
                // column one row lower.
                if (i > Column)
                {
                    m_overNum = m_overNum + 1;
                    i = Column;
                    m_line = m_overNum;
                }
                // Skips grid slots past the end of the list, so a short last row is allowed.
                if ((m_line - 1) * Column + i <= LevelObject.Count)
                {
                    GameObject item = LevelObject[(m_line - 1) * Column + i - 1];
                    item.SetActive(true);
                    item.GetComponent<RectTransform>().localPosition = new Vector3(PosX + (i - 1) * LineSpace, PosY - (m_line - 1) * ColumnSpace, 0);
                    // From() tweens from scale 0 to the current scale, so items must already have
                    // their final scale.
                    item.transform.DOScale(0, ShowSpeed).From().SetEase(Ease.OutBack);
                }
                i--;
                m_line = m_line + 1;
            }
            while (i >= 1);

            yield return new WaitForSeconds(0.1f);

            // Restores the loop counter after the inner walk changed it; the for loop then moves
            // to the next diagonal.
            i = _curNum;
            m_line = m_overNum;
        }
    }
    /// <summary>
    /// 初始化默认的状态（此时全部隐藏）
    /// </summary>
    public void Hide()
    {
        // Resets the diagonal state so a later ShowStart starts from the first item again.
        m_overNum = 1;
        m_line = 1;
        int length = LevelObject.Count;
        for (int i = 0; i < length; i++)
        {
            if (LevelObject[i] == null)
            {
                continue;
            }
            LevelObject[i].SetActive(false);
        }
    }

    public void OnDisable()
    {
        // Stops a running reveal; items already shown stay active.
        StopAllCoroutines();
    }

}
