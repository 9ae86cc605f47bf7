/*
 * Stand-in for DOTween (DG.Tweening), which no package registry serves: tweens that move values
 * as Engine runs frames, and sequences that run their parts in order. Only what src/ calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, OutQuad }

    public class Tween
    {
        internal float duration, elapsed;
        internal object target;
        internal Func<Action<float>> begin;
        internal TweenCallback call;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal bool killed;
        Action<float> apply;
        public TweenCallback onComplete;

        public void Kill() { killed = true; }

        /// <summary>
        /// Dropping apply makes begin read the start value again. In a looping sequence, DOMove,
        /// DOScale and the other absolute tweens therefore start each later loop from where the
        /// last one ended and stay there, unlike DOTween, which returns them to their first start
        /// value.
        /// </summary>
        internal virtual void Rewind() { elapsed = 0f; apply = null; }

        /// <summary>Moves the tween on; gives the time left over once it is done, else -1.</summary>
        internal virtual float Advance(float dt)
        {
            if (apply == null && begin != null) apply = begin();
            elapsed += dt;
            float p = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
            if (apply != null) apply(ease == Ease.Linear ? p : 1f - (1f - p) * (1f - p));
            // A single tween ends here whatever its loops, so in this stub SetLoops only repeats
            // sequences, unlike DOTween, which also repeats a lone tween.
            if (elapsed < duration) return -1f;
            if (call != null) call();
            if (onComplete != null) onComplete();
            return elapsed - duration;
        }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> parts = new List<Tween>();
        int index;

        public Sequence Append(Tween t)
        {
            DOTween.active.Remove(t);
            parts.Add(t);
            return this;
        }

        public Sequence AppendInterval(float interval) { return Append(new Tween { duration = interval }); }
        public Sequence AppendCallback(TweenCallback callback) { return Append(new Tween { call = callback }); }

        internal override float Advance(float dt)
        {
            while (!killed)
            {
                if (index >= parts.Count)
                {
                    if (loops == 1) { if (onComplete != null) onComplete(); return dt; }
                    if (loops > 1) loops--;
                    index = 0;
                    foreach (var p in parts) p.Rewind();
                    if (parts.Sum(p => p.duration) <= 0f) return -1f;
                }
                float left = parts[index].Advance(dt);
                if (left < 0f) return -1f;
                dt = left;
                index++;
            }
            return -1f;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence() { return Add(new Sequence()); }

        internal static T Add<T>(T t) where T : Tween { active.Add(t); return t; }

        internal static void Update(float dt)
        {
            foreach (var t in active.ToList())
            {
                var o = t.target as UnityEngine.Object;
                if (t.killed || ((object)o != null && !o) || t.Advance(dt) >= 0f) active.Remove(t);
            }
        }

        internal static int Kill(object target)
        {
            var found = active.Where(t => t.target == target).ToList();
            foreach (var t in found) t.killed = true;
            return found.Count;
        }

        internal static void KillAll() { active.Clear(); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tween To(object target, float duration, Func<Action<float>> begin)
        {
            return DOTween.Add(new Tween { target = target, duration = duration, begin = begin });
        }

        public static Tween DOLocalMoveX(this Transform t, float to, float duration, bool snapping = false)
        {
            return To(t, duration, () =>
            {
                float from = t.localPosition.x;
                return p => { var v = t.localPosition; v.x = from + (to - from) * p; if (snapping) v.x = (float)Math.Round(v.x); t.localPosition = v; };
            });
        }

        public static Tween DOLocalMoveY(this Transform t, float to, float duration)
        {
            return To(t, duration, () =>
            {
                float from = t.localPosition.y;
                return p => { var v = t.localPosition; v.y = from + (to - from) * p; t.localPosition = v; };
            });
        }

        public static Tween DOBlendableLocalMoveBy(this Transform t, Vector3 by, float duration)
        {
            return To(t, duration, () =>
            {
                Vector3 done = Vector3.zero;
                return p => { t.localPosition = t.localPosition + by * p - done; done = by * p; };
            });
        }

        public static Tween DOMove(this Transform t, Vector3 to, float duration)
        {
            return To(t, duration, () =>
            {
                Vector3 from = t.position;
                return p => t.position = Vector3.Lerp(from, to, p);
            });
        }

        public static Tween DOScale(this Transform t, float to, float duration)
        {
            return To(t, duration, () =>
            {
                Vector3 from = t.localScale;
                return p => t.localScale = Vector3.Lerp(from, Vector3.one * to, p);
            });
        }

        public static Tween DOVerticalNormalizedPos(this ScrollRect s, float to, float duration)
        {
            return To(s, duration, () =>
            {
                float from = s.verticalNormalizedPosition;
                return p => s.verticalNormalizedPosition = from + (to - from) * p;
            });
        }

        public static int DOKill(this Transform t) { return DOTween.Kill(t); }
    }
}
