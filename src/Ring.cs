/*
 * Sets up one ring obstacle and runs its life cycle. Awake tags the two edge colliders and the top
 * and bottom triggers and points them at this ring; Player reads these to tell passes, grazes and
 * ring changes apart. Init handles two cases. A ring made at runtime is dimmed, with its triggers
 * off and fixed guide spans. Otherwise the inspector flags and clamped speeds are turned into a
 * RingMovement action. Die shrinks and fades the ring, turns off its triggers and returns it to
 * the pool after StageManager.hideTime of real time.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public enum RingSizeType
{
    small,
    middle,
    big
}

[System.Serializable]
public class RingSprite
{
    public string       id;
    public Sprite       spriteFront;
    public Sprite       spriteBack;
}

public class Ring : MonoBehaviour
{
    public float        width;

    [Header("固有属性")]
    public RingSizeType ringSizeType = RingSizeType.middle;

    [Header("数据")]
    public bool         moveAction_vertical;
    public bool         moveAction_horizontal;
    public bool         moveAction_rotate;
    public bool         moveAction_stay = true;
    /// <summary>
    /// These Range bounds only limit the Inspector; CheckData applies the same bounds at Init.
    /// </summary>
    [Range(0.1f, 2f)]
    public float        rotateSpeed = 0.5f;
    [Range(0.01f, 0.05f)]
    public float        moveVerticalSpeed = 0.05f;
    [Range(0.01f, 0.05f)]
    public float        moveHorizontalSpeed = 0.05f;

    [SerializeField]
    private Transform   m_Container;

    [SerializeField]
    private ColliderTrigger         m_Collider_Left;
    [SerializeField]
    private ColliderTrigger         m_Collider_Right;
    
    [SerializeField]
    private ColliderTrigger         m_TriggerTop;
    [SerializeField]
    private ColliderTrigger         m_TriggerBottom;

    [SerializeField]
    private Transform                m_ViewContainer;
    [SerializeField]
    private RingView                m_FrontView;
    [SerializeField]
    private RingView                m_BackView;
    [SerializeField]
    private Transform          m_Layer;
    [SerializeField]
    private SpriteRenderer          m_FrontSprite;
    [SerializeField]
    private SpriteRenderer          m_BackSprite;

    [SerializeField]
    private RingSprite[]            ringSprites;

    private bool                    m_IsDead;

    private RingMovement            m_Movement;
    private RingDirection           m_Direction;

    public bool                     isPrepare;

    private RingSprite              m_current;

    public Transform                layer { get { return m_Layer; } }
    public Transform                leftColliderTransform
    {
        get
        {
            return m_Collider_Left.transform;
        }
    }

    public bool                     isDead
    {
        get
        {
            return m_IsDead;
        }
    }

    public float                    positionOffset
    {
        get
        {
            // Defaults to 3; smaller rings get larger offsets: small 3, middle 2.5, big 2.
            float offset = 3f;
            switch(ringSizeType)
            {
                case RingSizeType.small:
                    offset = 3f;
                    break;
                case RingSizeType.middle:
                    offset = 2.5f;
                    break;
                case RingSizeType.big:
                    offset = 2f;
                    break;
            }

            return offset;
        }
    }
    /// <summary>
    /// Negative until Die first reads StageManager.scale; that value is reused afterwards.
    /// </summary>
    private float                   m_ScaleTo = -1;

    void Awake()
    {
        m_Movement = gameObject.AddComponent<RingMovement>();
        m_Direction = gameObject.GetComponent<RingDirection>();
        // These tag strings must match the ones Player compares against.
        m_Collider_Left.tag = "Ring_Collider";
        m_Collider_Left.container = this.transform;
        m_Collider_Right.tag = "Ring_Collider";
        m_Collider_Right.container = this.transform;
        m_TriggerTop.tag = "RingTrigger_Top";
        m_TriggerTop.container = this.transform;
        m_TriggerBottom.tag = "RingTrigger_Bottom";
        m_TriggerBottom.container = this.transform;

        // The player view uses depth 0, which is numerically between front -2 and back 2.
        m_FrontView.SetDepth(-2);
        m_BackView.SetDepth(2);
    }


    public void Init(bool isCreate)
    {
        m_Movement.CheckRotationMax(ringSizeType);
        CheckData();


        m_IsDead = false;
        m_ViewContainer.localScale = Vector3.one;
        m_FrontView.Init();
        m_BackView.Init();

        m_Movement.Init();
        // HideAll turns off both guide layers, so only the axes flagged below are shown again.
        m_Direction.HideAll();

        // A ring made at runtime is reset upright, dimmed with triggers off, and given unit guide
        // spans; its action type is not set here.
        if (isCreate)
        {
            transform.localRotation = Quaternion.Euler(Vector3.zero);
            IsReady(false);
            m_Direction.SetDistanceInUnlimitMode();
        }else
        {
            m_Movement.rotateSpeed = rotateSpeed;
            m_Movement.moveVerticalSpeed = moveVerticalSpeed;
            m_Movement.moveHorizontalSpeed = moveHorizontalSpeed;
            // The current z rotation becomes the base angle for rotating movement.
            m_Movement.rotationCore = transform.localRotation.eulerAngles.z;

            // Stay wins over every other flag; with no flag set no branch matches and the previous
            // action type stays.
            if(moveAction_stay)
            {
                m_Movement.ringActionType = RingActionType.stay;
            }else
            {
                // Each remaining combination maps to the union of its flags; for example, vertical
                // and rotate give move_vertical | move_rotate.
                if(moveAction_vertical && !moveAction_horizontal && !moveAction_rotate)
                {
                    m_Movement.ringActionType = RingActionType.move_vertical;
                }else if(moveAction_vertical && !moveAction_horizontal && moveAction_rotate)
                {
                    m_Movement.ringActionType = RingActionType.move_vertical | RingActionType.move_rotate;
                }else if(moveAction_vertical && moveAction_horizontal && !moveAction_rotate)
                {
                    m_Movement.ringActionType = RingActionType.move_vertical | RingActionType.move_horizontal;
                }else if(moveAction_vertical && moveAction_horizontal && moveAction_rotate)
                {
                    m_Movement.ringActionType = RingActionType.move_vertical | RingActionType.move_horizontal | RingActionType.move_rotate;
                }else if(!moveAction_vertical && moveAction_horizontal && !moveAction_rotate)
                {
                    m_Movement.ringActionType = RingActionType.move_horizontal;
                }else if(!moveAction_vertical && moveAction_horizontal && moveAction_rotate)
                {
                    m_Movement.ringActionType = RingActionType.move_horizontal | RingActionType.move_rotate;
                }else if(!moveAction_vertical && !moveAction_horizontal && moveAction_rotate)
                {
                    m_Movement.ringActionType = RingActionType.move_rotate;
                }
            }

            // These are bit tests, so a combined action shows every guide axis it includes.
            if((m_Movement.ringActionType & RingActionType.move_vertical) != 0)
            {
                m_Direction.isMoveVertical = true;
            }

            if ((m_Movement.ringActionType & RingActionType.move_horizontal) != 0)
            {
                m_Direction.isMoveHorizontal = true;
            }
        }

        // Runs after the guide lengths are set, so the endpoints match the final lengths.
        m_Direction.Init();
    }

    public void Die()
    {
        m_IsDead = true;
        if (m_ScaleTo < 0)
        {
            m_ScaleTo = GameManager.StageManager.scale;
        }

        // The shrink runs in scaled time while the removal wait runs in real time, both for
        // hideTime.
        m_ViewContainer.DOScale(new Vector3(m_ScaleTo, m_ScaleTo, 1f), GameManager.StageManager.hideTime);
        m_FrontView.Die();
        m_BackView.Die();
        m_Direction.Hide();
        // Triggers go off at once, so a dying ring cannot register another pass.
        ActiveColliderTrigger(false);

        StartCoroutine(RemoveRing());
    }

    private IEnumerator RemoveRing()
    {
        float _removeTime = GameManager.StageManager.hideTime;
        yield return new WaitForSecondsRealtime(_removeTime);

        PutInPool();
    }

    public void PutInPool()
    {
        // Set again because PutInPool can also be called directly, without Die.
        m_IsDead = true;

        string _itemName = string.Empty;
        // The pool key depends on ring size, with one pool per size.
        switch(ringSizeType)
        {
            case RingSizeType.small:
                _itemName = "Ring_Small";
                break;

            case RingSizeType.middle:
                _itemName = "Ring_Middle";
                break;

            case RingSizeType.big:
                _itemName = "Ring_Big";
                break;
        }

        GameManager.pool.PutInPool(this.transform, _itemName);
    }


    public void IsReady(bool isReady)
    {
        ActiveColliderTrigger(isReady);

        // Ready rings fade to full alpha with triggers on; unready ones fade to half alpha over
        // 0.5 s with triggers off.
        float value = (isReady) ? 1f : 0.5f;
        m_FrontView.FadeTO(value, 0.5f);
        m_BackView.FadeTO(value, 0.5f);

        m_Direction.IsReady(isReady);
    }

    private void ActiveColliderTrigger(bool isActive)
    {
        m_Collider_Left.gameObject.SetActive(isActive);
        m_Collider_Right.gameObject.SetActive(isActive);
        m_TriggerTop.gameObject.SetActive(isActive);
        m_TriggerBottom.gameObject.SetActive(isActive);
    }

    public void ChangeDifficult(int level)
    {
        m_Movement.ChangeDifficult(level);
    }

    private void CheckData()
    {
        // Example: rotateSpeed 3 becomes 2 and 0.05 becomes 0.1; both move speeds end within 0.01
        // to 0.05.
        rotateSpeed = Mathf.Min(rotateSpeed, 2f);
        rotateSpeed = Mathf.Max(rotateSpeed, 0.1f);

        moveHorizontalSpeed = Mathf.Min(moveHorizontalSpeed, 0.05f);
        moveHorizontalSpeed = Mathf.Max(moveHorizontalSpeed, 0.01f);

        moveVerticalSpeed = Mathf.Min(moveVerticalSpeed, 0.05f);
        moveVerticalSpeed = Mathf.Max(moveVerticalSpeed, 0.01f);
    }

    public void ChangeRingSkin(string id)
    {
        // Skips the work when the same skin is already applied.
        if(m_current != null && m_current.id == id)
        {
            return;
        }

        // The loop does not stop at a match, so with repeated ids the last entry wins.
        for(int i = 0; i < ringSprites.Length; i++)
        {
            if(ringSprites[i].id == id)
            {
                m_current = ringSprites[i];
                m_BackSprite.sprite = ringSprites[i].spriteBack;
                m_FrontSprite.sprite = ringSprites[i].spriteFront;
            }
        }
    }
}
