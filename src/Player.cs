/*
 * Tracks one run of the character. Hitting the top or bottom wall ends the run, and grazing a
 * ring's edge colliders marks the next pass as not perfect. The order in which a ring's top and
 * bottom triggers are entered decides whether a pass counts or ends the run. Results go out only
 * through the public UnityAction fields, each checked for null before it is raised. OnAwake must
 * run before OnStart and Init, since it creates the controller and fetches the avatar and effect
 * they use.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

/// <summary>
/// Reported through JustDie; of these values, only TouchWall and PassBottomToTop are raised by
/// Player.
/// </summary>
public enum DieState
{
    TouchWall,
    TouchRing,
    PassBottomToTop,
    TouchLeftWall,
    TouchEndWall,
    UnFinishCondition,
    FinishLevel
}

/// <summary>
/// How the character went through a ring: perfect when it touched no edge on the way.
/// </summary>
public enum PassRingState
{
    perfect,
    tootout
}

public class Player : MonoBehaviour
{
    /// <summary>
    /// Set at most once per run by either death path; Init clears it, and trigger handling stops
    /// while it is set.
    /// </summary>
    private bool                    m_IsDie;
    private bool                    m_IsTouchLand;

    /// <summary>
    /// The first trigger entered on the ring being crossed; it is null when no pass is in progress.
    /// </summary>
    private ColliderTrigger         m_LastHitObject;
    /// <summary>
    /// False once an edge collider was hit since the last completed pass or Init; it decides
    /// perfect versus tootout.
    /// </summary>
    private bool                    m_IsGoodTrigger;
    private Transform               m_GrazedRing;

    private PlayerAvatar            m_PlayerAvatar;
    private PlayerEffect            m_PlayerEffect;
    private PlayerController        m_PlayerController;

    public bool                     isDead { get { return m_IsDie; } set { m_IsDie = value; } }
    public bool                     isTouchLand { get { return m_IsTouchLand; } }
    public PlayerView               playerView { get { return m_PlayerAvatar.playerView; } }
    public PlayerController         playerController { get { return m_PlayerController; } }
    public PlayerAvatar             playerAvatar { get { return m_PlayerAvatar; } }

    public UnityAction<DieState>    JustDie;
    public UnityAction              TouchLand;
    public UnityAction<Ring,PassRingState>   PassRing;
    public UnityAction              TouchRing;
    public UnityAction              TouchRightWall;

    public void OnAwake()
    {
        // Only the controller is created here; PlayerAvatar and PlayerEffect must already be on
        // this GameObject, because m_PlayerEffect is used without a check.
        if(m_PlayerController == null)
        {
            m_PlayerController = gameObject.AddComponent<PlayerController>();
        }

        if(m_PlayerAvatar == null)
        {
            m_PlayerAvatar = this.GetComponent<PlayerAvatar>();
        }

        if(m_PlayerEffect == null)
        {
            m_PlayerEffect = this.GetComponent<PlayerEffect>();
        }

        m_PlayerController.OnAwake();
        m_PlayerEffect.OnAwake();
    }

    public void OnStart()
    {
        m_PlayerController.OnStart();
    }

    public void Init()
    {
        m_IsGoodTrigger = true;
        m_LastHitObject = null;
        m_IsDie = false;
        m_IsTouchLand = false;
        this.transform.localPosition = Vector2.zero;
        this.transform.localRotation = Quaternion.Euler(0, 0, 0);
        m_PlayerAvatar.ChageFace(false);
    }

    public Transform SpawnParticle(string PrefabName)
    {
        return m_PlayerEffect.Spawn(PrefabName);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        string tag = collision.gameObject.tag;
        // Either vertical wall ends the run, but only the first hit raises JustDie; the sad face
        // is set on every hit.
        if("Wall_Top" == tag || "Wall_Bottom" == tag)
        {
            m_PlayerAvatar.ChageFace(true);
            if(!m_IsDie)
            {
                m_IsDie = true;
                if(JustDie != null)
                {
                    JustDie(DieState.TouchWall);
                }
            }


            // The bottom wall also raises TouchLand, once per run, even when the run had already
            // ended another way.
            if("Wall_Bottom" == tag && !m_IsTouchLand)
            {
                m_IsTouchLand = true;
                if(TouchLand != null)
                {
                    TouchLand();
                }
            }
            return;
        }
        // Edge colliders do not kill. They only spoil the current pass and remember the grazed
        // ring for the check made when a different ring is entered.
        if(tag == "Ring_Collider")
        {
            m_PlayerAvatar.ChageFace(true);
            m_IsGoodTrigger = false;
            m_GrazedRing = collision.gameObject.GetComponent<ColliderTrigger>().container;

            if(TouchRing != null)
            {
                TouchRing();
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(m_IsDie)
        {
            return;
        }

        ColliderTrigger current = collision.GetComponent<ColliderTrigger>();
        string _tag = collision.tag;

        // Checked before any ring logic, so the right wall is reported even during a pass.
        if(_tag == "Wall_Right")
        {
            if(TouchRightWall != null)
            {
                TouchRightWall();
            }
            return;
        }

        // The first trigger of a pass is only remembered; nothing is judged until a second trigger
        // is entered.
        if(m_LastHitObject == null)
        {
            m_LastHitObject = current;
            return;
        }

        // Example on one ring: Top then Bottom is a pass, Top then Top is ignored, and Bottom then
        // Top ends the run.
        if(m_LastHitObject.container == current.container)
        {
            if(_tag == "RingTrigger_Bottom" && m_LastHitObject.tag == "RingTrigger_Top")
            {
                Ring _ring = current.container.GetComponent<Ring>();
                PassRingState state = (m_IsGoodTrigger) ? PassRingState.perfect : PassRingState.tootout;
                if(PassRing != null)
                {
                    PassRing(_ring, state);
                }

                m_LastHitObject = null;
                m_IsGoodTrigger = true;
            }else
            {
                if(_tag == m_LastHitObject.tag)
                {
                    return;
                }

                m_IsDie = true;
                if(JustDie != null)
                {
                    JustDie(DieState.PassBottomToTop);
                }

            }
        }else
        {
            // A hit on a different ring replaces the remembered one, so an unfinished pass is
            // dropped without penalty, and its graze with it unless the last graze was on the new
            // ring.
            m_LastHitObject = current;
            m_IsGoodTrigger = m_IsGoodTrigger || m_GrazedRing != current.container;
        }
    }
}
