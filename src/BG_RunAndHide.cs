/*
 * Recycles a fixed row of background cells as the camera moves sideways, so a short array can
 * cover any distance. Init records the camera and a half-width. Update re-runs the check only
 * after the camera has moved more than one unit, and it recomputes two walls around the new camera
 * x first. CheckUpdate finds the cells that fell past the wall on the trailing side. It moves them
 * to the leading end, beside the last kept cell, and rebuilds m_Cell so its order still follows x.
 * Each placed cell is then turned on or off by CheckIsActive, depending on how close it is to the
 * walls.
 */
using UnityEngine;

public class BG_RunAndHide : MonoBehaviour {

    [SerializeField]
    Transform[] m_Cell;
    [SerializeField]
    Vector2 m_CellSize;

    /// <summary>
    /// cell的尺寸
    /// </summary>
    public Vector2 cellSize
    {
        get { return m_CellSize; }
    }

    Camera m_Camera;
    Vector2 m_ContainerSize;
    float m_CameraLastPosition;
    float m_LeftWall;
    float m_RightWall;
    bool m_DirectionRight = true;

    /// <summary>
    /// This must run before the first Update, which reads m_Camera without a null check. The walls
    /// sit containerSize.x on either side of the camera's x.
    /// </summary>
    public void Init(Camera camera, Vector2 containerSize)
    {
        m_Camera = camera;
        m_DirectionRight = true;
        m_CameraLastPosition = m_Camera.transform.position.x;
        m_ContainerSize = containerSize;
        m_LeftWall = m_CameraLastPosition - m_ContainerSize.x;
        m_RightWall = m_CameraLastPosition + m_ContainerSize.x;
    }

    void CheckUpdate()
    {
        if(m_Camera != null)
        {
            int length = m_Cell.Length;
            // This holds the index of the last out-of-bounds cell in scan order; -1 means none
            // left the area.
            int outRange = -1;
            int start = 0;
            Vector3 tempV3;
            // This is the new order. Moving right, kept cells go first and recycled ones after
            // them. Moving left, kept cells fill the array from the back.
            Transform[] tempCell = new Transform[length];
            if (m_DirectionRight)
            {
                for (int i = 0; i < length; i++)
                {
                    // A cell is out when x plus one cell width is still left of the left wall. For
                    // example, with the wall at -10 and width 4, a cell at -15 gives -11, so it is
                    // recycled.
                    if (m_Cell[i].position.x + m_CellSize.x < m_LeftWall)
                    {
                        //标记为一个移出屏幕外的BG
                        outRange = i;
                    }
                    else {
                        tempCell[start] = m_Cell[i];
                        CheckIsActive(m_Cell[i]);
                        start++;
                    }
                }
                // If the last cell in order is out, every cell is out, start is 0 and there is no
                // kept cell to chain from, so the row is rebuilt.
                if (outRange == length - 1)
                {//直接全部出界的情况，归位
                    FixLine();
                }
                else if (outRange >= 0)
                {//正面有Cell已经出界 则 首部补齐 把尾部的有效补到背面
                    // Each recycled cell goes one width right of the current last cell in
                    // tempCell. For example, with 4 cells where cells 0 and 1 are out, start is 2:
                    // cell 0 goes after tempCell[1] into slot 2, then cell 1 goes after it into
                    // slot 3.
                    for (int i = 0; i <= outRange; i++)
                    {
                        tempV3 = tempCell[start + i - 1].position + Vector3.zero;
                        m_Cell[i].position = tempV3 + Vector3.right * m_CellSize.x;
                        tempCell[start + i] = m_Cell[i];
                        CheckIsActive(m_Cell[i]);
                    }
                    m_Cell = tempCell;
                }
            }
            else {
                // This mirrors the rightward case. Scanning from the end, start points at the next
                // free slot toward the front.
                start = length - 1;
                for (int i = length - 1; i >= 0; i--)
                {
                    if (m_Cell[i].position.x - m_CellSize.x > m_RightWall)
                    {
                        //标记为一个移出屏幕外的BG
                        outRange = i;
                    }
                    else {
                        tempCell[start] = m_Cell[i];
                        CheckIsActive(m_Cell[i]);
                        start--;
                    }
                }
                // Because the scan runs downward, outRange is the lowest out index. A value of 0
                // means every cell is out.
                if (outRange > 0)
                {//正面有Cell已经出界 则 首部补齐 把尾部的有效补到背面
                    for (int i = length - 1; i >= outRange; i--)
                    {
                        // Each recycled cell goes one width left of the current front cell. For
                        // example, with cells 2 and 3 out, the result order is 2, 3, 0, 1, which
                        // is again sorted by x.
                        m_Cell[i].position = tempCell[start + 1].position + Vector3.left * m_CellSize.x;
                        tempCell[start] = m_Cell[i];
                        CheckIsActive(m_Cell[i]);
                        start--;
                    }
                    m_Cell = tempCell;
                }
                else if (outRange == 0)
                {//直接全部出界的情况，归位
                    FixLine();
                }
            }
            tempCell = null;
        }
    }

    /// <summary>
    /// 直接全部出界的情况，归位
    /// </summary>
    private void FixLine()
    {
        // This lays the row out from one cell width left of the left wall, one width apart,
        // keeping each cell's y and z. For example, with camera 0, half-width 10 and width 4, the
        // x values are -14, -10, -6 and so on.
        float x, y, z;
        for (int i = 0; i < m_Cell.Length; i++)
        {
            x = m_CameraLastPosition - m_ContainerSize.x - m_CellSize.x + i * m_CellSize.x;
            y = m_Cell[i].position.y;
            z = m_Cell[i].position.z;
            m_Cell[i].position = new Vector3(x,y,z);
            CheckIsActive(m_Cell[i]);
        }
    }

    /// <summary>
    /// 检查物体位移 优化处理
    /// </summary>
    /// <param name="cell"></param>
    void CheckIsActive(Transform cell)
    {//检查当前cell是否显示在相机区域里面
        float x = cell.position.x;
        // A cell stays active while it is within three quarters of a width of both walls. For
        // example, with the wall at -10 and width 4, r is 3, so a cell at -12.5 stays on (-9.5 >
        // -10).
        float r = 0.75f * m_CellSize.x;
        bool isLeftIn = (x + r) > m_LeftWall;
        bool isRightIn = (x - r) < m_RightWall;
        cell.gameObject.SetActive(isLeftIn && isRightIn);
    }

    void Update()
    {
        //相机水平移动超过1个单位时处理
        if (Mathf.Abs(m_Camera.transform.position.x - m_CameraLastPosition) > 1f)
        {
            // Direction is measured against the last processed position. Moves under one unit add
            // up, because m_CameraLastPosition only changes here.
            m_DirectionRight = m_Camera.transform.position.x > m_CameraLastPosition;
            m_CameraLastPosition = m_Camera.transform.position.x;
            m_LeftWall = m_CameraLastPosition - m_ContainerSize.x;
            m_RightWall = m_CameraLastPosition + m_ContainerSize.x;
            CheckUpdate();
        }
    }

}
