/*
 * Sets up and animates a ring's movement by difficulty. Init caches the Ring and RingDirection
 * components and clears motion, and CheckRotationMax sets the angle limit from the ring size.
 * ChangeDifficult then applies either a one-time random shift or tilt (levels 1 and 2) or
 * continuous motion flags with speeds copied from the Ring (levels 3 to 5). LateUpdate advances
 * each flagged motion every frame, bouncing between limits from RingDirection and m_RotationMax.
 * The enum's bit values let several motions combine.
 */
using UnityEngine;

[System.Flags]
public enum RingActionType
{
    stay = 0,
    move_vertical = 1,
    move_horizontal = 2,
    move_rotate = 4
}

public class RingMovement : MonoBehaviour {

    private RingDirection m_RingDirection;
    private Transform m_RingLayer;
    private Ring m_Ring;
    /// <summary>
    /// A combination of flags; LateUpdate tests each bit on its own, and stay (0) skips all of
    /// them.
    /// </summary>
    private RingActionType m_RingActionType;
    /// <summary>
    /// The base z angle captured when continuous motion starts; the applied angle is this plus
    /// m_HasRotation.
    /// </summary>
    private float m_RotationCore;
    private float m_RotateSpeed;
    private float m_MoveVerticalSpeed;
    private float m_MoveHorizontalSpeed;

    public RingActionType ringActionType
    {
        get {
            return m_RingActionType;
        }
        set {
            m_RingActionType = value;
        }
    }

    public float rotationCore
    {
        set
        { 
            m_RotationCore = value;     
        }
    }

    public float moveVerticalSpeed
    {
        set
        {
            m_MoveVerticalSpeed = value;
        }
    }

    public float moveHorizontalSpeed
    {
        set {
            m_MoveHorizontalSpeed = value;
        }
    }

    public float rotateSpeed
    {
        set
        {
            m_RotateSpeed = value;
        }
    }

    /// <summary>
    /// Offsets accumulated since the last ChangeDifficult. The horizontal and vertical offsets move
    /// the layer child; the rotation offset turns this transform.
    /// </summary>
    private float m_HasRotation = 0;
    private float m_HasMoveVertical = 0;
    private float m_HasMoveHorizontal = 0;

    /// <summary>
    /// The upper angle limit in degrees for both the random tilt and the rotation swing. It stays 0
    /// until CheckRotationMax runs, and sizes not listed there leave it unchanged.
    /// </summary>
    private int m_RotationMax = 0;

    /// <summary>
    /// The layer is looked up only on the first call. Its local position is reset so no offset
    /// carries over from a previous use.
    /// </summary>
    public void Init()
    {
        if (m_Ring == null)
        {
            m_Ring = GetComponent<Ring>();
            m_RingLayer = m_Ring.layer;
        }
        if(m_RingDirection == null)
        {
            m_RingDirection = GetComponent<RingDirection>();
        }
        m_RingLayer.localPosition = Vector3.zero;
        m_RingActionType = RingActionType.stay;
    }

    public void CheckRotationMax(RingSizeType size)
    {
        switch (size)
        {
            case RingSizeType.small:
                m_RotationMax = 40;
                break;
            case RingSizeType.middle:
                m_RotationMax = 60;
                break;
            case RingSizeType.big:
                m_RotationMax = 90;
                break;
        }
    }


    /// <summary>
    /// The accumulators are reset first, so motion starts from the layer's centre. Levels outside 0
    /// to 5 only do this reset and leave the action type as it was.
    /// </summary>
    public void ChangeDifficult(int level)
    {
        m_HasRotation = 0;
        m_HasMoveVertical = 0;
        m_HasMoveHorizontal = 0;
        switch (level)
        {
            case 0:                
                ringActionType = RingActionType.stay;
                break;
            case 1:
                ringActionType = RingActionType.stay;
                // Integer Random.Range excludes its maximum, so this yields 1 or 2, an even choice
                // between shifting and tilting.
                int randomValue = Random.Range(1, 3);
                if (randomValue <= 1)
                {
                    ChangeLocation();
                }
                else
                {
                    ChangeRotation();
                }
                break;
            case 2:
                ringActionType = RingActionType.stay;
                ChangeLocation();
                ChangeRotation();
                break;
            case 3:
                PreCreateHighLevel();
                // This yields 1, 2 or 3, picking vertical, horizontal or rotation with equal odds.
                switch (Random.Range(1, 4))
                {
                    case 1:
                        ringActionType = RingActionType.move_vertical;
                        m_MoveVerticalSpeed = m_Ring.moveVerticalSpeed;
                        m_RingDirection.isMoveVertical = true;
                        break;
                    case 2:
                        ringActionType = RingActionType.move_horizontal;
                        m_MoveHorizontalSpeed = m_Ring.moveHorizontalSpeed;
                        m_RingDirection.isMoveHorizontal = true;
                        break;
                    case 3:
                        ringActionType = RingActionType.move_rotate;
                        m_RotateSpeed = m_Ring.rotateSpeed;
                        break;
                }
                break;
            case 4:
                PreCreateHighLevel();
                // This yields 1 or 2, picking one of the two linear moves; rotation is always
                // added after.
                switch (Random.Range(1, 3))
                {
                    case 1:
                        ringActionType = RingActionType.move_vertical;
                        m_MoveVerticalSpeed = m_Ring.moveVerticalSpeed;
                        m_RingDirection.isMoveVertical = true;
                        break;
                    case 2:
                        ringActionType = RingActionType.move_horizontal;
                        m_MoveHorizontalSpeed = m_Ring.moveHorizontalSpeed;
                        m_RingDirection.isMoveHorizontal = true;
                        break;
                }
                ringActionType |= RingActionType.move_rotate;
                m_RotateSpeed = m_Ring.rotateSpeed;
                break;
            case 5:
                PreCreateHighLevel();
                ringActionType = RingActionType.move_vertical | RingActionType.move_horizontal | RingActionType.move_rotate;
                m_MoveVerticalSpeed = m_Ring.moveVerticalSpeed;
                m_MoveHorizontalSpeed = m_Ring.moveHorizontalSpeed;
                m_RingDirection.isMoveVertical = true;
                m_RingDirection.isMoveHorizontal = true;
                m_RotateSpeed = m_Ring.rotateSpeed;
                break;
        }
    }

    /// <summary>
    /// This first applies a random static level 0, 1 or 2, so the motion may start from a shifted
    /// or tilted pose. That call sets the type to stay, which the caller then overwrites. It then
    /// records the resulting z angle as the rotation centre.
    /// </summary>
    void PreCreateHighLevel()
    {
        ChangeDifficult(Random.Range(0, 3));
        m_RotationCore = transform.localRotation.eulerAngles.z;
    }

    /// <summary>
    /// This shifts y up or down by up to positionOffset, on top of the current position, so
    /// repeated calls add up.
    /// </summary>
    void ChangeLocation()
    {
        Vector3 curPos = transform.localPosition;
        int randomValue = Random.Range(1, 3);
        if (randomValue <= 1)
        {
            curPos.y += Random.Range(0f, m_Ring.positionOffset);
        }
        else
        {
            curPos.y -= Random.Range(0f, m_Ring.positionOffset);
        }
        transform.localPosition = curPos + Vector3.zero;
    }

    /// <summary>
    /// The tilt adds either 0 to 44 degrees or 45 up to m_RotationMax - 1 degrees. For example, a
    /// middle ring (limit 60) gets 45 to 59 in the second case.
    /// </summary>
    void ChangeRotation()
    {
        Vector3 curEula = transform.localEulerAngles;
        int randomValue = Random.Range(1, 3);
        if (randomValue <= 1)
        {
            curEula.z += Random.Range(45, m_RotationMax);
        }
        else
        {
            curEula.z += Random.Range(0, 45);
        }
        transform.localRotation = Quaternion.Euler(curEula);
    }

    /// <summary>
    /// There is no Time.deltaTime here, so all speeds are amounts per frame.
    /// </summary>
    void LateUpdate () {
        if (m_RingActionType == RingActionType.stay)
        {//一般状态拒绝处理
            return;
        }

        //变化量计算
        if ((m_RingActionType & RingActionType.move_horizontal) != 0)
        {
            m_HasMoveHorizontal += m_MoveHorizontalSpeed;
            // At a limit, the offset is clamped and the speed flips sign. For example, with the
            // left limit at -2, offset -1.9 and speed -0.3, the offset becomes -2 and the speed
            // +0.3.
            if (m_HasMoveHorizontal <= m_RingDirection.leftPosition)
            {//向左最大值
                m_HasMoveHorizontal = m_RingDirection.leftPosition;
                m_MoveHorizontalSpeed *= -1;
            }
            else if (m_HasMoveHorizontal >= m_RingDirection.rightPosition)
            {//向右最大值
                m_HasMoveHorizontal = m_RingDirection.rightPosition;
                m_MoveHorizontalSpeed *= -1;
            }
            // This writes y as 0, so the vertical step must run after it. If the order were
            // swapped, the vertical offset would be wiped whenever both flags are set.
            m_RingLayer.localPosition = new Vector3(m_HasMoveHorizontal, 0, 0);
        }

        if ((m_RingActionType & RingActionType.move_vertical) != 0)
        {
            m_HasMoveVertical += m_MoveVerticalSpeed;
            if (m_HasMoveVertical <= m_RingDirection.downPosition)
            {//下移最大值
                m_HasMoveVertical = m_RingDirection.downPosition;
                m_MoveVerticalSpeed *= -1;
            }
            else if (m_HasMoveVertical >= m_RingDirection.upPosition)
            {//上移最大值
                m_HasMoveVertical = m_RingDirection.upPosition;
                m_MoveVerticalSpeed *= -1;
            }
            m_RingLayer.localPosition = new Vector3(m_RingLayer.localPosition.x, m_HasMoveVertical, 0);
        }

        if ((m_RingActionType & RingActionType.move_rotate) != 0)
        {
            m_HasRotation += m_RotateSpeed;
            // The absolute angle swings between 0 and m_RotationMax. For example, with centre 30,
            // limit 60 and speed 2, the angle reaches 60 after 15 frames, clamps, and the speed
            // turns to -2.
            float rotate = m_RotationCore + m_HasRotation;
            if(rotate >= m_RotationMax)
            {
                rotate = m_RotationMax;
                // m_HasRotation is recomputed so that the centre plus the offset equals the
                // clamped angle.
                m_HasRotation = rotate - m_RotationCore;
                m_RotateSpeed *= -1;
            }
            else if(rotate<=0)
            {
                rotate = 0;
                m_HasRotation = rotate - m_RotationCore;
                m_RotateSpeed *= -1;
            }
            // Setting x and y to 0 replaces any tilt on those axes.
            transform.localRotation = Quaternion.Euler(0, 0, rotate);
        }
    }

}
