/*
 * Drives the character's Rigidbody2D from taps or mouse clicks. LateUpdate turns held input into a
 * single press edge and ignores presses that an EventSystem raycast finds over something. Each
 * press resets velocity and applies an upward and rightward force taken from PlayerManager.
 * InitRigidbody must run before Init, Stick or ChangeToUIMode, because those use the body without
 * a null check.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PlayerController : MonoBehaviour
{
    private bool                    m_IsStick;
    private bool                    m_TouchDown;
    private float                   m_GravityScaleCore;
    private Rigidbody2D             m_Rigidbody2D;
    private Player                  m_Player;
    private float                   m_TimeToStart;

    private bool                    isTouchDown
    {
        get
        {
            // A press that starts over UI does not count, but if it is still held once the pointer
            // leaves the UI, it counts then.
            if(isTouching && !isPointerOverGameObject)
            {
                return true;
            }
            return false;
        }
    }
    private bool                    isTouchUp { get { return !isTouching; } }

    private bool                    isTouching
    {
        get
        {
            if(Application.isMobilePlatform)
            {
                return Input.touchCount > 0;
            }
            return Input.GetMouseButton(0);
        }
    }

    private bool                     isPointerOverGameObject
    {
        get
        {
            // Raycasts from Input.mousePosition on every platform; any raycast result blocks the
            // press.
            Vector2 pos = Input.mousePosition;
            UnityEngine.EventSystems.PointerEventData ped = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
            ped.position = new Vector2(pos.x, pos.y);

            List<UnityEngine.EventSystems.RaycastResult> result = new List<UnityEngine.EventSystems.RaycastResult>();
            UnityEngine.EventSystems.EventSystem.current.RaycastAll(ped, result);

            return result.Count > 0;
        }
    }


    public UnityAction          TouchDown;

    public void InitRigidbody(float mass, float linearDrag, float angularDrag, float gravityScale, CollisionDetectionMode2D collisionDetectionMode, RigidbodyInterpolation2D interpolation)
    {
        m_Rigidbody2D = gameObject.AddComponent<Rigidbody2D>();
        m_Rigidbody2D.mass = mass;
        m_Rigidbody2D.drag = linearDrag;
        m_Rigidbody2D.angularDrag = angularDrag;
        // Kept so that ScaleGravity and ChangeToUIMode scale from, or restore, the base value
        // rather than the current one.
        m_GravityScaleCore = gravityScale;
        m_Rigidbody2D.gravityScale = m_GravityScaleCore;
        m_Rigidbody2D.collisionDetectionMode = collisionDetectionMode;
        m_Rigidbody2D.interpolation = interpolation;
    }

    public Rigidbody2D ChangeToUIMode(bool change)
    {
        // true sets gravity to zero but keeps the body simulated; false restores base gravity and
        // stops simulation.
        m_Rigidbody2D.gravityScale = (change) ? 0f : m_GravityScaleCore;
        m_Rigidbody2D.simulated = change;
        return m_Rigidbody2D;
    }

    public void ScaleGravity(float scale)
    {
        if(m_Rigidbody2D == null)
        {
            return;
        }

        // Example: base 2 and scale 1.5 give 3.
        m_Rigidbody2D.gravityScale = m_GravityScaleCore * scale;

    }

    public void OnAwake()
    {
        m_Player = this.GetComponent<Player>();
    }

    public void OnStart()
    {
        PlayerManager _playerManager = GameManager.PlayerManager;
        // Starts stuck, so LateUpdate does nothing until Init or Stick(false).
        m_IsStick = true;
    }

    public void Stick(bool isStick)
    {
        m_IsStick = isStick;
        m_Rigidbody2D.simulated = !isStick;
    }

    public void Init()
    {
        // Input is ignored for 0.8 s of unscaled time, and the body stays frozen until the first
        // counted press switches simulation on.
        m_TimeToStart = 0.8f;
        m_IsStick = false;
        m_Rigidbody2D.simulated = false;
        ScaleGravity(GameManager.PlayerManager.gravityScale);
    }

    private void LateUpdate()
    {
        if(m_IsStick)
        {
            return;
        }

        if(GameManager.Instance == null)
        {
            return;
        }

        if(m_Player == null)
        {
            return;
        }

        if(!m_Player.isDead)
        {
            if(m_TimeToStart > 0)
            {
                m_TimeToStart -= Time.unscaledDeltaTime;
                if(m_TimeToStart > 0)
                {
                    return;
                }
            }


            // m_TouchDown latches the press, so holding fires OnTouchDown once; releasing clears
            // it for the next press.
            if(!m_TouchDown && isTouchDown)
            {
                if(!m_Rigidbody2D.simulated)
                {
                    m_Rigidbody2D.simulated = true;
                }
                OnTouchDown();
                m_TouchDown = true;
            }

            if(m_TouchDown && isTouchUp)
            {
                OnTouchUp();
                m_TouchDown = false;
            }
        }
    }

    private void OnTouchDown()
    {
        PlayerManager _playerManager = GameManager.PlayerManager;
        Vector2 forceTimes = _playerManager.forceTimes;
        float angularReduce = _playerManager.angularReduce;

        m_Rigidbody2D.velocity = Vector2.zero;
        // Example: angular velocity 100 with angularReduce 0.2 gives 20, which is within 30, so
        // the body is also tweened upright over 0.5 s with SetUpdate(true), which ignores
        // Time.timeScale.
        float _angularVelocity = m_Rigidbody2D.angularVelocity * angularReduce;
        if(Mathf.Abs(_angularVelocity) <= 30)
        {
            this.transform.DORotate(Vector3.zero, 0.5f, RotateMode.Fast).SetUpdate(true);
        }
        m_Rigidbody2D.angularVelocity = _angularVelocity;
        // forceTimes.x pushes up and forceTimes.y pushes right, so (300, 40) adds force (40, 300).
        m_Rigidbody2D.AddForce(Vector2.up * forceTimes.x + Vector2.right * forceTimes.y);

        if (TouchDown != null)
        {
            TouchDown();
        }
    }

    private void OnTouchUp()
    {

    }
}
