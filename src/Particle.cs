/*
 * Wraps a ParticleController on the same GameObject with a colour, a type, a prefab name and
 * optional following. Awake takes over the controller's OnClosed and re-raises it as this
 * component's OnClosed, passing itself, so a listener knows which particle closed. Follow copies x
 * and y into the local position only while isFollow is true.
 */
using UnityEngine;
using UnityEngine.Events;

public class Particle : MonoBehaviour
{
    [SerializeField]
    private ParticleColor m_Color;

    public ParticleColor color
    {
        get { return m_Color; }
    }

    [SerializeField]
    private ParticleType m_Type;

    public ParticleType type
    {
        get { return m_Type; }
    }

    private bool m_IsFollow;
    public bool isFollow
    {
        get { return m_IsFollow; }

        set { m_IsFollow = value; }
    }

    private string m_Name;

    public string prefabName
    {
        get { return m_Name; }
        set { m_Name = value; }
    }

    /// <summary>
    /// 关闭事件
    /// </summary>
    public UnityAction<Particle> OnClosed;

    private ParticleController m_ParticleController;

    private Transform m_Transform;
    private void Awake()
    {
        m_Transform = transform;
        m_ParticleController = GetComponent<ParticleController>();
        // Replaces any OnClosed already set on the controller. Awake needs a ParticleController
        // component to be present.
        m_ParticleController.OnClosed = () =>
        {
            if (OnClosed != null)
            {
                OnClosed(this);
            }
        };
    }

    /// <summary>
    /// 跟随
    /// </summary>
    /// <param name="target"></param>
    public void Follow(Vector3 target)
    {
        if (!m_IsFollow)
        {
            return;
        }
        // The particle's own z is kept, so following never changes its depth.
        m_Transform.localPosition = new Vector3(target.x, target.y, m_Transform.localPosition.z);
    }
}
