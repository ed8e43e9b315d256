// Stand-in for the DOTween library: tweens run by the frame loop in scaled time from the value at
// their start (after any delay) to the end value, on a linear curve; shakes end where they began.
// OnComplete runs once, at the end; a killed tween neither finishes nor calls it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { OutElastic }

    public class Tweener
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal Func<Action<float>> begin;
        internal bool killed;
        Action<float> apply;
        TweenCallback onComplete;

        /// <summary>
        /// The ease and its amplitude and period are ignored, so every tween here stays linear;
        /// DOTween applies the chosen ease, and its default ease is not linear.
        /// </summary>
        public Tweener SetEase(Ease ease, float amplitude = 0, float period = 0) => this;

        public Tweener SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        // True once the tween has ended.
        internal bool Update(float deltaTime)
        {
            elapsed += deltaTime;
            if (elapsed < delay)
            {
                return false;
            }
            apply ??= begin();
            float t = duration <= 0 ? 1 : Math.Min(1, (elapsed - delay) / duration);
            apply(t);
            if (t < 1)
            {
                return false;
            }
            onComplete?.Invoke();
            return true;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();

        public static int Kill(object target)
        {
            var killed = tweens.Where(t => t.target == target && !t.killed).ToList();
            killed.ForEach(t => t.killed = true);
            return killed.Count;
        }

        public static bool IsTweening(object target) => tweens.Any(t => t.target == target && !t.killed);

        internal static void Update(float deltaTime)
        {
            foreach (var tween in tweens.ToList())
            {
                if (tween.killed || tween.Update(deltaTime))
                {
                    tween.killed = true;
                    tweens.Remove(tween);
                }
            }
        }

        internal static Tweener To(object target, float duration, Func<Action<float>> begin)
        {
            var tween = new Tweener { target = target, duration = duration, begin = begin };
            tweens.Add(tween);
            return tween;
        }

        internal static Tweener To(object target, Func<float> get, Action<float> set, float end, float duration)
        {
            return To(target, duration, () =>
            {
                float start = get();
                return t => set(Mathf.Lerp(start, end, t));
            });
        }

        internal static Tweener To(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            return To(target, duration, () =>
            {
                var start = get();
                return t => set(Vector3.Lerp(start, end, t));
            });
        }

        internal static Tweener Shake(object target, Func<Vector3> get, Action<Vector3> set, Vector3 strength, float duration)
        {
            return To(target, duration, () =>
            {
                var start = get();
                return t => set(t >= 1 ? start : start + new Vector3(
                    UnityEngine.Random.Range(-strength.x, strength.x), UnityEngine.Random.Range(-strength.y, strength.y), UnityEngine.Random.Range(-strength.z, strength.z)) * (1 - t));
            });
        }
    }

    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target) => DOTween.Kill(target);

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.localPosition.x, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, duration);
        }

        /// <summary>
        /// Moves localPosition.y, which equals the anchored position only in this stub; in Unity
        /// the anchored position is measured from the anchors and pivot, so DOTween's DOAnchorPosY
        /// and a local Y move differ whenever those are not centred.
        /// </summary>
        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration) => target.DOLocalMoveY(endValue, duration);

        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return target.DOShakeScale(duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);
        }

        /// <summary>
        /// Vibrato, randomness and fadeOut are ignored: a fresh random offset is drawn every frame
        /// and shrinks in a straight line; DOTween uses these arguments to set how many shakes
        /// occur and how random and fading they are.
        /// </summary>
        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return DOTween.Shake(target, () => target.localScale, v => target.localScale = v, strength, duration);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1)
        {
            return DOTween.Shake(target, () => target.localPosition, v => target.localPosition = v, new Vector3(strength, strength, 0), duration);
        }

        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3)
        {
            return DOTween.Shake(target, () => target.transform.localPosition, v => target.transform.localPosition = v, new Vector3(strength, strength, 0), duration);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return DOTween.To(target, duration, () =>
            {
                var start = target.color;
                return t => target.color = new Color(Mathf.Lerp(start.r, endValue.r, t), Mathf.Lerp(start.g, endValue.g, t), Mathf.Lerp(start.b, endValue.b, t), Mathf.Lerp(start.a, endValue.a, t));
            });
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.fillAmount, f => target.fillAmount = f, endValue, duration);
        }
    }
}
