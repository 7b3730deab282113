/*
 * Shows a ring's movement range as two guide lines, vertical and horizontal, each with a sprite
 * line and two endpoint markers under its own layer object. A line's length is its SpriteRenderer
 * size.y, and Init places the endpoints half that length on either side of the layer's origin. The
 * four position getters add the layer's offset to an endpoint's offset and cache the result on
 * first read. Ready, dim and hidden states are shown by fading every line and endpoint RingView
 * over 0.5 s.
 */
using UnityEngine;

public class RingDirection : MonoBehaviour
{
    [SerializeField]
    private GameObject      m_VerticalLayer;
    [SerializeField]
    private SpriteRenderer  m_VerticalLine;

    [SerializeField]
    private Transform       m_VerticalUpPoint;
    [SerializeField]
    private Transform       m_VerticalDownPoint;

    [SerializeField]
    private GameObject      m_HorizontalLayer;
    [SerializeField]
    private SpriteRenderer  m_HorizontalLine;

    [SerializeField]
    private Transform       m_HorizontalLeftPoint;
    [SerializeField]
    private Transform       m_HorizontalRightPoint;

    /// <summary>
    /// NaN marks a position not yet computed. Once set, it is never recomputed, so later moves of a
    /// layer or an endpoint are not reflected.
    /// </summary>
    private float           m_LeftPosition = float.NaN;
    private float           m_RightPosition = float.NaN;
    private float           m_UpPosition = float.NaN;
    private float           m_DownPosition = float.NaN;

    /// <summary>
    /// Write-only and only toggles the layer; Ring sets these to true, and HideAll turns them off
    /// again.
    /// </summary>
    public bool             isMoveVertical
    {
        set
        {
            m_VerticalLayer.SetActive(value);
        }
    }
    public bool             isMoveHorizontal
    {
        set
        {
            m_HorizontalLayer.SetActive(value);
        }
    }

    /// <summary>
    /// Width is forced to 0.2 on set; only size.y carries the length.
    /// </summary>
    public float           moveLength
    {
        get
        {
            return m_HorizontalLine.size.y;
        }
        set
        {
            m_HorizontalLine.size = new Vector2(0.2f, value);
        }
    }

    public float           moveHeight
    {
        get
        {
            return m_VerticalLine.size.y;
        }
        set
        {
            m_VerticalLine.size = new Vector2(0.2f, value);
        }
    }

    public float           leftPosition
    {
        get
        {
            if(float.IsNaN(m_LeftPosition))
            {
                // Example: a left endpoint at x -1 and a layer at x 0.5 give -0.5.
                m_LeftPosition = m_HorizontalLeftPoint.localPosition.x + m_HorizontalLayer.transform.localPosition.x;
            }
            return m_LeftPosition;
        }
    }

    public float           rightPosition
    {
        get
        {
            if(float.IsNaN(m_RightPosition))
            {
                m_RightPosition = m_HorizontalRightPoint.localPosition.x + m_HorizontalLayer.transform.localPosition.x;
            }
            return m_RightPosition;
        }
    }

    public float           upPosition
    {
        get
        {
            if(float.IsNaN(m_UpPosition))
            {
                m_UpPosition = m_VerticalUpPoint.localPosition.y + m_VerticalLayer.transform.localPosition.y;
            }
            return m_UpPosition;
        }
    }

    public float           downPosition
    {
        get
        {
            if(float.IsNaN(m_DownPosition))
            {
                m_DownPosition = m_VerticalDownPoint.localPosition.y + m_VerticalLayer.transform.localPosition.y;
            }
            return m_DownPosition;
        }
    }

    public void HideAll()
    {
        m_VerticalLayer.SetActive(false);
        m_HorizontalLayer.SetActive(false);
    }

    public void IsReady(bool isReady)
    {
        // Ready means full alpha and unready half; the six RingViews are fetched on each call.
        float value = (isReady) ? 1f : 0.5f;
        var view = m_VerticalLine.GetComponent<RingView>();
        view.FadeTO(value, 0.5f);
         view = m_VerticalUpPoint.GetComponent<RingView>();
        view.FadeTO(value, 0.5f);
         view = m_VerticalDownPoint.GetComponent<RingView>();
        view.FadeTO(value, 0.5f);

         view = m_HorizontalLine.GetComponent<RingView>();
        view.FadeTO(value, 0.5f);
         view = m_HorizontalLeftPoint.GetComponent<RingView>();
        view.FadeTO(value, 0.5f);
        view = m_HorizontalRightPoint.GetComponent<RingView>();
        view.FadeTO(value, 0.5f);
    }

    public void Hide()
    {
        // Alpha 0 fades all six out without deactivating the layers.
        float value = 0;
        var view = m_VerticalLine.GetComponent<RingView>();
        view.FadeTO(value, 0.5f);
        view = m_VerticalUpPoint.GetComponent<RingView>();
        view.FadeTO(value, 0.5f);
        view = m_VerticalDownPoint.GetComponent<RingView>();
        view.FadeTO(value, 0.5f);

        view = m_HorizontalLine.GetComponent<RingView>();
        view.FadeTO(value, 0.5f);
        view = m_HorizontalLeftPoint.GetComponent<RingView>();
        view.FadeTO(value, 0.5f);
        view = m_HorizontalRightPoint.GetComponent<RingView>();
        view.FadeTO(value, 0.5f);
    }

    public void SetDistanceInUnlimitMode()
    {
        m_VerticalLayer.transform.localPosition = Vector3.zero;
        m_HorizontalLayer.transform.localPosition = Vector3.zero;

        float distance = 1;
        m_VerticalLine.size = new Vector2(m_VerticalLine.size.x, distance * 2.0f);
        m_HorizontalLine.size = new Vector2(m_HorizontalLine.size.x, distance * 2.0f);

    }

    public void Init()
    {
        // Example: a vertical line with size.y 3 puts the up point at y 1.5 and the down point at
        // -1.5, each keeping its own z.
        float height = m_VerticalLine.size.y * 0.5f;
        m_VerticalUpPoint.localPosition = new Vector3(0, height, m_VerticalUpPoint.localPosition.z);
        m_VerticalDownPoint.localPosition = new Vector3(0, -1 * height, m_VerticalDownPoint.localPosition.z);

        height = m_HorizontalLine.size.y * 0.5f;
        m_HorizontalLeftPoint.localPosition = new Vector3(-1 * height, 0, m_VerticalUpPoint.localPosition.z);
        m_HorizontalRightPoint.localPosition = new Vector3(height, 0, m_VerticalDownPoint.localPosition.z);

        m_VerticalLine.GetComponent<RingView>().Init();
        m_VerticalUpPoint.GetComponent<RingView>().Init();
        m_VerticalDownPoint.GetComponent<RingView>().Init();

        m_HorizontalLine.GetComponent<RingView>().Init();
        m_HorizontalLeftPoint.GetComponent<RingView>().Init();
        m_HorizontalRightPoint.GetComponent<RingView>().Init();
    }
}
