using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// A countdown shown on enable, counting 3, 2, 1 in real time so it runs even when timeScale is 0.
/// </summary>
public class TimeDown : MonoBehaviour {
    [SerializeField]
    private Text m_timeText;
    /// <summary>
    /// The extra 0.2 keeps the integer display at 3 and then steps 2, 1. The loop ends after the
    /// third decrement, when 0.2 is left.
    /// </summary>
    private float m_time = 3.2f;
	private void OnEnable()
    {
        m_time = 3.2f;
        m_timeText.text = ((int)m_time).ToString();
        StartCoroutine(TimeChange());
    }

    private IEnumerator TimeChange()
    {
        while(true)
        {
            yield return new WaitForSecondsRealtime(1);
            m_time--;
            m_timeText.text = ((int)m_time).ToString();
            if (m_time < 1)
            {
                // Play resumes by restoring the stage's time scale.
                Time.timeScale = GameManager.StageManager.timeScale;
                m_timeText.gameObject.SetActive(false);
                break;
            }
        }
    }
}
