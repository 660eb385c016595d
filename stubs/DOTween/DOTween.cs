// DG.Tweening replacement (a stand-in for the DOTween plug-in): tweens advanced by the engine stand-in's frames.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Unset, OutQuad, OutCubic, InBack, OutBack, OutElastic }

    public enum RotateMode { Fast }

    public delegate void TweenCallback();

    public class Tweener
    {
        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Action capture;
        readonly Action<float> apply;
        Ease ease = Ease.Unset;
        bool independentUpdate;
        float delay;
        float elapsed;
        bool started;
        bool killed;
        TweenCallback onStart;
        TweenCallback onComplete;

        internal Tweener(UnityEngine.Object target, float duration, Action capture, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.capture = capture;
            this.apply = apply;
        }

        public Tweener SetEase(Ease ease) { this.ease = ease; return this; }
        public Tweener SetUpdate(bool isIndependentUpdate) { independentUpdate = isIndependentUpdate; return this; }
        public Tweener SetDelay(float delay) { this.delay = delay; return this; }
        public Tweener OnStart(TweenCallback action) { onStart = action; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            killed = true;
            DOTween.Remove(this);
            if (!complete || target == null) return;
            if (!started) { started = true; capture(); }
            apply(1f);
            if (onComplete != null) onComplete();
        }

        internal void Drop() { killed = true; }

        internal void Advance(float deltaTime, float unscaledDeltaTime)
        {
            if (killed) return;
            if (target == null) { killed = true; DOTween.Remove(this); return; }
            elapsed += independentUpdate ? unscaledDeltaTime : deltaTime;
            if (elapsed < delay) return;
            if (!started)
            {
                started = true;
                capture();
                if (onStart != null) onStart();
                if (killed || target == null) return;
            }
            float t = duration <= 0f ? 1f : Mathf.Clamp01((elapsed - delay) / duration);
            if (t < 1f) { apply(Evaluate(ease, t)); return; }
            apply(1f);
            killed = true;
            DOTween.Remove(this);
            if (onComplete != null) onComplete();
        }

        static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            float u;
            switch (ease)
            {
                case Ease.OutCubic: u = 1f - t; return 1f - u * u * u;
                case Ease.InBack: return (s + 1f) * t * t * t - s * t * t;
                case Ease.OutBack: u = t - 1f; return 1f + (s + 1f) * u * u * u + s * u * u;
                case Ease.OutElastic:
                    if (t <= 0f) return 0f;
                    if (t >= 1f) return 1f;
                    return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
                default: u = 1f - t; return 1f - u * u; // OutQuad, also for Unset
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tweener> active = new List<Tweener>();

        internal static Tweener Create(UnityEngine.Object target, float duration, Action capture, Action<float> apply)
        {
            var tween = new Tweener(target, duration, capture, apply);
            active.Add(tween);
            return tween;
        }

        internal static void Remove(Tweener tween) { active.Remove(tween); }

        // Called by the engine stand-in once per frame, after Update.
        public static void Step(float deltaTime, float unscaledDeltaTime)
        {
            if (active.Count == 0) return;
            var snapshot = active.ToArray();
            foreach (var tween in snapshot) tween.Advance(deltaTime, unscaledDeltaTime);
        }

        // Called by the engine stand-in when the scene is torn down; fires nothing.
        public static void KillAll()
        {
            // DOTween's own KillAll takes an optional complete flag and returns the number of
            // tweens it killed; this one takes no flag, never completes a tween and returns
            // nothing.
            foreach (var tween in active) tween.Drop();
            active.Clear();
        }

        // Lerp that lands exactly on b at t == 1 (unclamped, so overshooting eases work).
        internal static float Lerp(float a, float b, float t) { return t == 1f ? b : a + (b - a) * t; }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 start = default(Vector3);
            return DOTween.Create(t, duration, () => start = t.localScale,
                e => t.localScale = DOTween.Lerp(start, endValue, e));
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        static Tweener Float(UnityEngine.Object target, float duration, float endValue, Func<float> get, Action<float> set)
        {
            float start = 0f;
            return DOTween.Create(target, duration, () => start = get(), e => set(DOTween.Lerp(start, endValue, e)));
        }

        public static Tweener DOMoveX(this Transform t, float endValue, float duration)
        {
            return Float(t, duration, endValue, () => t.position.x, x => t.position = new Vector3(x, t.position.y, t.position.z));
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
        {
            return Float(t, duration, endValue, () => t.position.y, y => t.position = new Vector3(t.position.x, y, t.position.z));
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
        {
            return Float(t, duration, endValue, () => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z));
        }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // Fast: the shortest way on each axis.
            Vector3 start = default(Vector3), to = default(Vector3);
            return DOTween.Create(t, duration, () =>
            {
                start = t.eulerAngles;
                to = new Vector3(start.x + Mathf.DeltaAngle(start.x, endValue.x),
                                 start.y + Mathf.DeltaAngle(start.y, endValue.y),
                                 start.z + Mathf.DeltaAngle(start.z, endValue.z));
            }, e => t.eulerAngles = e == 1f ? endValue : DOTween.Lerp(start, to, e));
        }

        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration)
        {
            return Float(t, duration, endValue, () => t.anchoredPosition.y, y => t.anchoredPosition = new Vector2(t.anchoredPosition.x, y));
        }

        public static Tweener DOFade(this Image img, float endValue, float duration)
        {
            return Float(img, duration, endValue, () => img.color.a, a => img.color = new Color(img.color.r, img.color.g, img.color.b, a));
        }
    }
}
