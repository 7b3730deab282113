// Stand-in for DOTween (DG.Tweening): the tween manager. The engine loop advances every live tween
// once per frame through Step; tests drop them all with Reset.
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    // Easing is accepted but every tween interpolates linearly.
    public enum Ease
    {
        Linear,
        InBack,
        OutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    // Rotations always take the shortest way.
    public enum RotateMode
    {
        Fast
    }

    public static class DOTween
    {
        private static readonly List<Tween> m_Tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            m_Tweens.Add(tween);
        }

        /// <summary>
        /// Advances all live tweens by one frame: scaled time, or unscaled time for SetUpdate(true).
        /// Tweens made during the step start on the next one. An exception thrown by a callback does
        /// not stop the other tweens; the first one is rethrown after the step.
        /// </summary>
        public static void Step(float deltaTime, float unscaledDeltaTime)
        {
            ExceptionDispatchInfo error = null;
            Tween[] tweens = m_Tweens.ToArray();
            for (int i = 0; i < tweens.Length; i++)
            {
                try
                {
                    tweens[i].Advance(tweens[i].isIndependentUpdate ? unscaledDeltaTime : deltaTime);
                }
                catch (System.Exception e)
                {
                    if (error == null)
                    {
                        error = ExceptionDispatchInfo.Capture(e);
                    }
                }
            }
            m_Tweens.RemoveAll(t => !t.isActive);
            if (error != null)
            {
                error.Throw();
            }
        }

        /// <summary>
        /// Drops every tween without completing it.
        /// </summary>
        public static void Reset()
        {
            for (int i = 0; i < m_Tweens.Count; i++)
            {
                m_Tweens[i].Kill();
            }
            m_Tweens.Clear();
        }
    }
}
