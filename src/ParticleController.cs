/*
 * Runs a group of ParticleSystems on unscaled time and hides non-looping effects after a delay.
 * When enabled without looping, it waits m_HideTime real seconds, deactivates its GameObject and
 * raises OnClosed. Disabling it stops that wait. The loop setter starts or cancels the hide and
 * pushes loop, and when looping also prewarm, onto every system. Update drives the systems
 * manually while m_IgnoreTimeScale is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ParticleController : MonoBehaviour
{
    [SerializeField]
    private float m_HideTime;

    [SerializeField]
    private bool m_Prewarm;

    [SerializeField]
    private bool m_Loop;
    public bool loop
    {
        get { return m_Loop; }

        set
        {
            // Switching from looping to not looping starts the hide countdown. Switching on
            // cancels any pending hide, and setting false while already false starts nothing.
            if (!value && m_Loop)
            {
                StartCoroutine(Hide());
            }
            else if (value)
            {
                StopAllCoroutines();
            }

            m_Loop = value;

            for (int i = 0; i < m_Particle.Length; i++)
            {
                // Sets the main module's "loop" and "prewarm" properties by name through
                // reflection. Prewarm is written only when looping.
                System.Type type = m_Particle[i].main.GetType();
                System.Reflection.PropertyInfo property = type.GetProperty("loop");
                property.SetValue(m_Particle[i].main, m_Loop, null);
                if (m_Loop)
                {
                    property = type.GetProperty("prewarm");
                    property.SetValue(m_Particle[i].main, m_Prewarm, null);
                }
            }
        }
    }

    [SerializeField]
    private bool m_IgnoreTimeScale = true;

    [SerializeField]
    private ParticleSystem[] m_Particle;

    public UnityAction OnClosed;

    public void Play()
    {
        for (int i = 0; i < m_Particle.Length; i++)
        {
            m_Particle[i].Play();
        }
    }

    private void OnEnable()
    {
        if (!m_Loop)
            StartCoroutine(Hide());
    }

    /// <summary>
    /// Stopping the coroutine here means an effect disabled early never reaches Hide's OnClosed.
    /// </summary>
    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private IEnumerator Hide()
    {
        yield return new WaitForSecondsRealtime(m_HideTime);
        gameObject.SetActive(false);
        if (OnClosed != null)
            OnClosed();
    }

    private void Update()
    {
        if (!m_IgnoreTimeScale)
            return;

        for (int i = 0; i < m_Particle.Length; i++)
        {
            // Steps each system by the unscaled frame time, including children and without
            // restarting, so effects keep playing while time scale is zero.
            m_Particle[i].Simulate(Time.unscaledDeltaTime, true, false);
        }
    }
}
