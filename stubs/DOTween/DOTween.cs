// Stand-in for the tween library DOTween (DG.Tweening): tweens that the engine's frames move in
// scaled time, with their completion callbacks, only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal Component target;
        internal float duration, elapsed;
        internal Action<float> apply;
        internal TweenCallback onComplete;
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        /// <summary>Stops every tween; no callback runs.</summary>
        public static int KillAll()
        {
            int count = tweens.Count;
            tweens.Clear();
            return count;
        }

        internal static Tweener To(Component target, float duration, Action<float> apply)
        {
            var t = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(t);
            return t;
        }

        /// <summary>The engine's frame hook: moves each tween and completes those at their end.</summary>
        internal static void Step(float deltaTime)
        {
            foreach (Tween t in tweens.ToList())
            {
                if (!tweens.Contains(t)) continue;
                if (!t.target) { tweens.Remove(t); continue; }
                t.elapsed += deltaTime;
                // Progress here is elapsed/duration, so the motion is linear, unlike DOTween,
                // whose tweens use Ease.OutQuad unless set otherwise; a 0.5 s tween stands at 0.3
                // after 0.15 s here.
                if (t.elapsed < t.duration) t.apply(t.elapsed / t.duration);
                else Finish(t);
            }
        }

        static void Finish(Tween t)
        {
            tweens.Remove(t);
            t.apply(1);
            t.onComplete?.Invoke();
        }

        internal static int Kill(Component target, bool complete)
        {
            List<Tween> mine = tweens.Where(t => t.target == target).ToList();
            foreach (Tween t in mine)
                if (complete) Finish(t);
                else tweens.Remove(t);
            return mine.Count;
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>Runs once, when the tween reaches its end.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = target.localScale;
            return DOTween.To(target, duration, p => target.localScale = Vector3.Lerp(from, new Vector3(endValue, endValue, endValue), p));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.position;
            return DOTween.To(target, duration, p => target.position = Vector3.Lerp(from, endValue, p));
        }

        /// <summary>Each angle takes the short way round.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.eulerAngles;
            var turn = new Vector3(Short(endValue.x - from.x), Short(endValue.y - from.y), Short(endValue.z - from.z));
            return DOTween.To(target, duration, p => target.eulerAngles = from + turn * p);
        }

        static float Short(float degrees) => ((degrees % 360) + 540) % 360 - 180;

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float from = target.fillAmount;
            return DOTween.To(target, duration, p => target.fillAmount = from + (endValue - from) * p);
        }

        public static Tweener DOColor(this Text target, Color endValue, float duration)
        {
            Color from = target.color;
            return DOTween.To(target, duration, p => target.color = Color.Lerp(from, endValue, p));
        }

        /// <summary>Stops the tweens of this component; with complete they jump to their end and complete.</summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }
}
