/*
 * Stand-in for DOTween (DG.Tweening): the few tweens that TextPrompt calls (DOKill, DOAnchorPosY,
 * DOFade on a Text, OnComplete), run over frames by one kept runner object, eased out as DOTween's
 * default ease is.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// A static list holds every live tween, and the runner's Update advances each one by
    /// Time.deltaTime and drops it when it is done.
    /// </summary>
    public delegate void TweenCallback();

    public class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal Action<float> apply;
        internal TweenCallback onComplete;
    }

    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    class TweenRunner : MonoBehaviour
    {
        static TweenRunner runner;
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Start(object target, float duration, Action<float> apply)
        {
            if (runner == null)
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            var t = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(t);
            return t;
        }

        void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (!tweens.Contains(t)) { continue; }
                t.elapsed += Time.deltaTime;
                float p = Mathf.Clamp01(t.elapsed / t.duration);
                t.apply(p * (2f - p));
                if (p >= 1f)
                {
                    tweens.Remove(t);
                    t.onComplete?.Invoke();
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The complete argument is ignored here, so matched tweens are dropped mid-way without
        /// OnComplete; in DOTween, DOKill(true) first jumps them to their end and completes them.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenRunner.tweens.RemoveAll(t => ReferenceEquals(t.target, target));
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            float from = target.anchoredPosition.y;
            return TweenRunner.Start(target, duration, p => target.anchoredPosition = new Vector2(target.anchoredPosition.x, Mathf.LerpUnclamped(from, endValue, p)));
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            float from = target.color.a;
            return TweenRunner.Start(target, duration, p =>
            {
                Color c = target.color;
                c.a = Mathf.LerpUnclamped(from, endValue, p);
                target.color = c;
            });
        }
    }
}
