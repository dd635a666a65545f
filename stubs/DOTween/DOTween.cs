// Stand-in for DOTween (namespace DG.Tweening): scale tweens with loops and eases, advanced each frame in game time (stubs/DOTween).
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// DOTween also has Incremental looping, which is absent here.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    /// <summary>
    /// Only four eases exist here; DOTween offers many more, such as sine, elastic and bounce
    /// curves.
    /// </summary>
    public enum Ease { Linear, InQuad, OutQuad, InOutQuad }

    public static class DOTween
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();

        static DOTween()
        {
            Engine.Updated += () =>
            {
                foreach (var t in tweens.ToArray())
                    if (!t.Advance(Time.deltaTime)) tweens.Remove(t);
            };
            Engine.Resetting += () => tweens.Clear();
        }

        /// <summary>
        /// In DOTween, Init sets up the engine and returns a settings object; here the call only
        /// triggers the static constructor above.
        /// </summary>
        public static void Init() { }
    }

    public class Tweener
    {
        internal readonly Component target;
        readonly Vector3 from, to;
        readonly float duration;
        readonly System.Action<Vector3> setter;
        int loops = 1;
        LoopType loopType;
        Ease ease = Ease.OutQuad;
        float elapsed;

        internal Tweener(Component target, Vector3 from, Vector3 to, float duration, System.Action<Vector3> setter)
        {
            this.target = target;
            this.from = from;
            this.to = to;
            this.duration = duration;
            this.setter = setter;
            DOTween.tweens.Add(this);
        }

        public Tweener SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        // Returns false once the tween has finished or its target is gone.
        internal bool Advance(float deltaTime)
        {
            if (target == null) return false;
            elapsed += deltaTime;
            int loop = duration > 0 ? (int)(elapsed / duration) : loops;
            bool done = loops >= 0 && loop >= loops;
            if (done) loop = loops - 1;
            float p = done ? 1f : (elapsed - loop * duration) / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1f - p;
            setter(Vector3.LerpUnclamped(from, to, Evaluate(p)));
            return !done;
        }

        float Evaluate(float p)
        {
            switch (ease)
            {
                case Ease.InQuad: return p * p;
                case Ease.OutQuad: return p * (2f - p);
                case Ease.InOutQuad: return p < 0.5f ? 2f * p * p : 1f - 2f * (1f - p) * (1f - p);
                default: return p;
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, target.localScale, endValue, duration, v => target.localScale = v);
        }

        public static int DOKill(this Component target)
        {
            return DOTween.tweens.RemoveAll(t => t.target == target);
        }
    }
}
