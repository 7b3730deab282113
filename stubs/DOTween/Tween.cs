// Stand-in for DOTween (DG.Tweening): Tween and Tweener, a tween that interpolates one value of its
// target over its duration, with delay, loops, From, callbacks and Kill.
using System;

namespace DG.Tweening
{
    public abstract class Tween
    {
        // Frame times are summed in floats: 30 frames of 1/60 s must end a 0.5 s tween.
        private const float Epsilon = 0.0001f;

        internal UnityEngine.Object m_Target;
        internal float m_Duration;
        internal float m_DelayLeft;
        internal int m_Loops = 1;
        internal LoopType m_LoopType;
        internal Ease m_Ease;
        internal bool m_IsIndependentUpdate;
        internal TweenCallback m_OnStart;
        internal TweenCallback m_OnComplete;

        private bool m_IsActive = true;
        private bool m_IsPlaying = true;
        private bool m_IsStarted;
        private float m_Position;
        private int m_CompletedLoops;

        internal bool isActive
        {
            get { return m_IsActive; }
        }

        internal bool isIndependentUpdate
        {
            get { return m_IsIndependentUpdate; }
        }

        /// <summary>
        /// Stops the tween; with complete it first jumps to its end and calls OnComplete.
        /// </summary>
        public void Kill(bool complete = false)
        {
            if (!m_IsActive)
            {
                return;
            }
            if (complete && !IsTargetDestroyed())
            {
                Complete();
            }
            else
            {
                m_IsActive = false;
            }
        }

        public void Play()
        {
            m_IsPlaying = true;
        }

        public void Pause()
        {
            m_IsPlaying = false;
        }

        // Reads the start value when the tween begins (after its delay).
        internal abstract void Startup();

        // Sets the target to the value at progress t (0 start, 1 end).
        internal abstract void Apply(float t);

        internal void Advance(float deltaTime)
        {
            if (!m_IsActive)
            {
                return;
            }
            if (IsTargetDestroyed())
            {
                m_IsActive = false;
                return;
            }
            if (!m_IsPlaying)
            {
                return;
            }
            float time = deltaTime;
            if (m_DelayLeft > 0f)
            {
                m_DelayLeft -= time;
                if (m_DelayLeft > Epsilon)
                {
                    return;
                }
                time = m_DelayLeft < 0f ? -m_DelayLeft : 0f;
                m_DelayLeft = 0f;
            }
            if (!m_IsStarted)
            {
                Begin();
                if (!m_IsActive)
                {
                    return;
                }
            }
            m_Position += time;
            while (m_Position >= m_Duration - Epsilon)
            {
                if (m_Loops > 0 && m_CompletedLoops + 1 >= m_Loops)
                {
                    Complete();
                    return;
                }
                m_CompletedLoops++;
                m_Position = m_Position > m_Duration ? m_Position - m_Duration : 0f;
                if (m_Duration <= Epsilon)
                {
                    break;
                }
            }
            Apply(LoopProgress(m_CompletedLoops, m_Duration > 0f ? m_Position / m_Duration : 1f));
        }

        private void Begin()
        {
            m_IsStarted = true;
            Startup();
            if (m_OnStart != null)
            {
                m_OnStart();
            }
        }

        private void Complete()
        {
            if (!m_IsStarted)
            {
                Begin();
            }
            Apply(LoopProgress(m_Loops > 0 ? m_Loops - 1 : 0, 1f));
            m_IsActive = false;
            if (m_OnComplete != null)
            {
                m_OnComplete();
            }
        }

        private float LoopProgress(int loop, float t)
        {
            if (m_LoopType == LoopType.Yoyo && loop % 2 == 1)
            {
                return 1f - t;
            }
            return t;
        }

        private bool IsTargetDestroyed()
        {
            // The engine's rule: a destroyed object compares equal to null.
            return m_Target == null;
        }
    }

    public abstract class Tweener : Tween
    {
        // Swaps start and end: the target jumps to the given value and tweens back to where it was.
        internal abstract void SetFrom();
    }

    internal sealed class TweenerCore<T> : Tweener
    {
        private readonly Func<T> m_Getter;
        private readonly Action<T> m_Setter;
        private readonly Func<T, T, float, T> m_Lerp;
        private T m_StartValue;
        private T m_EndValue;
        private bool m_IsFrom;

        public TweenerCore(UnityEngine.Object target, Func<T> getter, Action<T> setter, Func<T, T, float, T> lerp, T endValue, float duration)
        {
            m_Target = target;
            m_Getter = getter;
            m_Setter = setter;
            m_Lerp = lerp;
            m_EndValue = endValue;
            m_Duration = duration;
            DOTween.Add(this);
        }

        internal override void SetFrom()
        {
            m_IsFrom = true;
            m_StartValue = m_EndValue;
            m_EndValue = m_Getter();
            m_Setter(m_StartValue);
        }

        internal override void Startup()
        {
            if (!m_IsFrom)
            {
                m_StartValue = m_Getter();
            }
        }

        internal override void Apply(float t)
        {
            m_Setter(m_Lerp(m_StartValue, m_EndValue, t));
        }
    }
}
