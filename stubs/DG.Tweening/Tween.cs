// Stand-in for the tween library (DG.Tweening): the tweens the game's scripts start, advanced with
// the engine stand-in's frames in scaled time; each ends on its end value. Not the library's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        OutQuad,
        Linear,
        InBounce
    }

    public enum RotateMode
    {
        Fast
    }

    public class Tween
    {
        private static readonly List<Tween> running = new List<Tween>();
        private readonly Component target;
        private readonly float duration;
        private readonly Action<float> apply;
        private float elapsed;
        private Ease ease = Ease.OutQuad;

        static Tween()
        {
            Engine.onFrame += Step;
        }

        internal Tween(Component target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            running.Add(this);
        }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        // Dropped when the target's object is destroyed.
        private static void Step()
        {
            foreach (Tween t in running.ToArray())
            {
                if (t.target.gameObject.destroyed)
                {
                    running.Remove(t);
                    continue;
                }
                t.elapsed += Time.deltaTime;
                float k = Math.Min(1, t.elapsed / t.duration);
                t.apply(Eased(t.ease, k));
                if (k >= 1) running.Remove(t);
            }
        }

        private static float Eased(Ease ease, float k)
        {
            if (ease == Ease.Linear) return k;
            if (ease == Ease.OutQuad) return k * (2 - k);
            return 1 - OutBounce(1 - k);
        }

        private static float OutBounce(float k)
        {
            if (k < 1 / 2.75f) return 7.5625f * k * k;
            if (k < 2 / 2.75f) return 7.5625f * (k -= 1.5f / 2.75f) * k + 0.75f;
            if (k < 2.5f / 2.75f) return 7.5625f * (k -= 2.25f / 2.75f) * k + 0.9375f;
            return 7.5625f * (k -= 2.625f / 2.75f) * k + 0.984375f;
        }

        internal static float Lerp(float from, float to, float k) => k >= 1 ? to : from + (to - from) * k;

        internal static Vector3 Lerp(Vector3 from, Vector3 to, float k) => k >= 1 ? to : from + (to - from) * k;
    }

    public static class ShortcutExtensions
    {
        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = target.alpha;
            return new Tween(target, duration, k => target.alpha = Tween.Lerp(from, endValue, k));
        }

        public static Tween DOFade(this AudioSource target, float endValue, float duration)
        {
            float from = target.volume;
            return new Tween(target, duration, k => target.volume = Tween.Lerp(from, endValue, k));
        }

        public static Tween DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            Color c = target.color;
            return new Tween(target, duration, k => target.color = new Color(c.r, c.g, c.b, Tween.Lerp(c.a, endValue, k)));
        }

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.position;
            return new Tween(target, duration, k => target.position = Tween.Lerp(from, endValue, k));
        }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = target.localScale;
            return new Tween(target, duration, k => target.localScale = Tween.Lerp(from, new Vector3(endValue, endValue, endValue), k));
        }

        // RotateMode.Fast takes the shortest way round, at most 180 degrees.
        public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            // In this stub only the z angle turns, and the mode and the x and y of endValue are
            // ignored. DOTween rotates all three axes.
            float from = target.rotation.eulerAngles.z;
            // The difference is wrapped into the range -180 to 180. For example, going from 350 to
            // 10 gives (−340 % 360 + 540) % 360 − 180 = 20.
            float turn = ((endValue.z - from) % 360 + 540) % 360 - 180;
            return new Tween(target, duration, k => target.rotation = Quaternion.Euler(0, 0, from + turn * k));
        }
    }
}
