// Stand-in for DOTween (DG.Tweening): the DO... shortcuts that start a tween on an engine object
// (move, scale, rotate, jump a Transform; fade a SpriteRenderer or a UI Graphic).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return new TweenerCore<float>(target,
                () => target.position.y,
                v => { Vector3 p = target.position; p.y = v; target.position = p; },
                LerpFloat, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new TweenerCore<float>(target,
                () => target.localPosition.x,
                v => { Vector3 p = target.localPosition; p.x = v; target.localPosition = p; },
                LerpFloat, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new TweenerCore<float>(target,
                () => target.localPosition.y,
                v => { Vector3 p = target.localPosition; p.y = v; target.localPosition = p; },
                LerpFloat, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(target,
                () => target.localScale,
                v => target.localScale = v,
                LerpVector, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new TweenerCore<Vector3>(target,
                () => target.eulerAngles,
                v => target.eulerAngles = v,
                LerpAngles, endValue, duration);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new TweenerCore<Vector3>(target,
                () => target.localEulerAngles,
                v => target.localEulerAngles = v,
                LerpAngles, endValue, duration);
        }

        /// <summary>
        /// Moves to endValue in a straight line while hopping numJumps times jumpPower high.
        /// </summary>
        public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            int jumps = numJumps < 1 ? 1 : numJumps;
            // One tweener carries both the straight move and the hops, where the library's DOJump
            // returns a Sequence of separate moves.
            return new TweenerCore<Vector3>(target,
                () => target.position,
                v => target.position = v,
                (a, b, t) =>
                {
                    float hop = t * jumps - (float)System.Math.Floor(t * jumps);
                    Vector3 p = LerpVector(a, b, t);
                    p.y += jumpPower * 4f * hop * (1f - hop);
                    return p;
                },
                endValue, duration);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return new TweenerCore<float>(target,
                () => target.color.a,
                v => { Color c = target.color; c.a = v; target.color = c; },
                LerpFloat, endValue, duration);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new TweenerCore<float>(target,
                () => target.color.a,
                v => { Color c = target.color; c.a = v; target.color = c; },
                LerpFloat, endValue, duration);
        }

        /// <summary>
        /// Progress is used as it comes, so every shortcut moves linearly whatever ease is set,
        /// where the library eases with OutQuad by default.
        /// </summary>
        private static float LerpFloat(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        private static Vector3 LerpVector(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(LerpFloat(a.x, b.x, t), LerpFloat(a.y, b.y, t), LerpFloat(a.z, b.z, t));
        }

        // Each angle turns the shorter way round, e.g. from 350 to 10 through 0.
        private static Vector3 LerpAngles(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + DeltaAngle(a.x, b.x) * t, a.y + DeltaAngle(a.y, b.y) * t, a.z + DeltaAngle(a.z, b.z) * t);
        }

        private static float DeltaAngle(float from, float to)
        {
            float delta = ((to - from) % 360f + 540f) % 360f - 180f;
            return delta;
        }
    }
}
