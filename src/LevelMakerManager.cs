/*
 * Works as an editor-side level builder: it exposes wall measurements and converts the rings
 * placed under a container into stage data. When it starts, it waits one real-time second, empties
 * the container and asks GameManager's stage manager to start the chosen level. ChekData then
 * reads whatever rings are in the container, in child order. The static Instance points at the
 * most recent instance that woke.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

[ExecuteInEditMode]
public class LevelMakerManager : MonoBehaviour
{
    public static LevelMakerManager Instance = null;

    [Tooltip("关卡的等级")]
    [SerializeField]
    int m_Level = 0;

    public int level
    {
        get { return m_Level; }
        set { m_Level = value; }
    }
    [Header("墙壁")]
    [Tooltip("上端的墙的位置数据")]
    [SerializeField]
    Transform m_WallTop = null;
    [Tooltip("上端的墙的显示数据")]
    [SerializeField]
    SpriteRenderer m_WallTopView = null;
    [Tooltip("下端的墙的位置数据")]
    [SerializeField]
    Transform m_WallLand = null;
    [Tooltip("下端的墙的显示数据")]
    [SerializeField]
    SpriteRenderer m_WallLandView = null;
    [Tooltip("终结墙的位置数据")]
    [SerializeField]
    Transform m_WallEnd = null;

    /// <summary>
    /// Distances are measured from ±6.4 on y: a top wall at y 4.4 gives 2.0, and a land wall at y
    /// -4.4 also gives 2.0.
    /// </summary>
    public float topWallPosition { get { return Mathf.Abs(6.4f - m_WallTop.localPosition.y); } }
    public float landWallPosition { get { return Mathf.Abs(6.4f + m_WallLand.localPosition.y); } }
    public float endLine { get { return m_WallEnd.localPosition.x; } }
    public float wallHeight { get { return Mathf.Max(m_WallTopView.size.y, m_WallLandView.size.y); } }

    [Header("容器")]
    [SerializeField]
    Transform m_Container = null;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        StartCoroutine(StartTest());
    }

    IEnumerator StartTest()
    {
        // The wait uses real time, so the delay ignores Time.timeScale.
        yield return new WaitForSecondsRealtime(1f);
        ClearStage();
        GameManager.StageManager.StartGame(m_Level);
    }

    void ClearStage()
    {
        // The count is read once; Destroy takes effect at the end of the frame, so GetChild(i)
        // still sees every child during the loop.
        int count = m_Container.childCount;
        for (int i = 0; i < count; i++)
        {
            Destroy(m_Container.GetChild(i).gameObject);
        }
    }

    public StageRingDetail[] ChekData()
    {
        int count = m_Container.childCount;
        StageRingDetail[] details = new StageRingDetail[count];

        for (int i = 0; i < count; i++)
        {
            StageRingDetail detail = new StageRingDetail();
            // Each child must carry both a Ring and a RingDirection component.
            Ring ring = m_Container.GetChild(i).GetComponent<Ring>();
            RingDirection direction = m_Container.GetChild(i).GetComponent<RingDirection>();
            switch (ring.ringSizeType)
            {
                case RingSizeType.small:
                    detail.ringSizeType = "Ring_Small";
                    break;
                case RingSizeType.middle:
                    detail.ringSizeType = "Ring_Middle";
                    break;
                case RingSizeType.big:
                    detail.ringSizeType = "Ring_Big";
                    break;
            }
            // The position is local to the container, and only the z Euler angle is kept as the
            // rotation.
            detail.position = ring.transform.localPosition + Vector3.zero;
            detail.rotation = ring.transform.localRotation.eulerAngles.z;
            detail.moveHeight = direction.moveHeight;
            detail.moveLength = direction.moveLength;
            detail.isStay = ring.moveAction_stay;
            detail.isMoveVertical = ring.moveAction_vertical;
            detail.isMoveHorizontal = ring.moveAction_horizontal;
            detail.isRotate = ring.moveAction_rotate;
            detail.rotateSpeed = ring.rotateSpeed;
            detail.moveVerticalSpeed = ring.moveVerticalSpeed;
            detail.moveHorizontalSpeed = ring.moveHorizontalSpeed;
            detail.isPrepare = ring.isPrepare;
            details[i] = detail;
        }

        return details;
    }
}
