/*
 * Forwards 2D trigger-enter and collision-enter events to handlers that other code assigns, so
 * they can react without their own component. An event that arrives with no handler set is
 * dropped. The container property only stores a transform for callers; nothing here reads it.
 */
using UnityEngine;
using UnityEngine.Events;
public class ColliderTrigger : MonoBehaviour {

    

    public UnityAction<Collider2D> ActiveTrigger;

    public UnityAction<Collision2D> ActiveHit;

    Transform m_Container;


    public Transform container
    {
        get
        {
            return m_Container;
        }

        set
        {
            m_Container = value;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(ActiveTrigger  != null)
        {
            ActiveTrigger(collision);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if(ActiveHit!= null)
        {
            ActiveHit(collision);
        }
    }
}
