// Stand-in for DOTween's extension methods (TweenSettingsExtensions, TweenExtensions and the DO* shortcuts on engine types).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(s.AppendAt, t, null);
            s.AppendAt += t.Duration;
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.Add(atPosition, t, null);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.Add(s.AppendAt, null, callback);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.AppendAt += interval;
            return s;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.Completed = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.Ease = ease;
            return t;
        }

        /// <summary>
        /// The overshoot is ignored in this stub; in DOTween it sets the overshoot of Back eases
        /// and the amplitude of Elastic eases.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            t.Ease = ease;
            return t;
        }

        // -1: the tween loops for ever and never completes.
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.Loops = loops;
            return t;
        }

        /// <summary>
        /// loopType is stored, but nothing in this stub reads it, so Yoyo repeats like Restart
        /// here; in DOTween, Yoyo plays every other loop backwards.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.Loops = loops;
            t.LoopType = loopType;
            return t;
        }
    }

    public static class TweenExtensions
    {
        // complete: jump to the end and call OnComplete first.
        public static void Kill(this Tween t, bool complete = false)
        {
            t.KillTween(complete);
        }

        // Tweens play as soon as they are made.
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// snapping is ignored in this stub; in DOTween it rounds the tweened value to whole
        /// numbers.
        /// </summary>
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Register(new Tweener(duration, () =>
            {
                Vector3 position = target.position;
                position.x = endValue;
                target.position = position;
            }));
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Register(new Tweener(duration, () =>
            {
                Vector3 position = target.position;
                position.y = endValue;
                target.position = position;
            }));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Register(new Tweener(duration, () => target.localScale = endValue));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOTween.Register(new Tweener(duration, () => target.localScale = new Vector3(endValue, endValue, endValue)));
        }

        // Restarts the tweens of the target: its tweens are made when they are played here, so there is nothing to restart.
        public static int DORestart(this Component target, bool includeDelay = false)
        {
            return 0;
        }
    }

    public static class ShortcutExtensions43
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTween.Register(new Tweener(duration, () =>
            {
                Color color = target.color;
                color.a = endValue;
                target.color = color;
            }));
        }
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTween.Register(new Tweener(duration, () => target.anchoredPosition = endValue));
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return DOTween.Register(new Tweener(duration, () => target.color = endValue));
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Register(new Tweener(duration, () => target.alpha = endValue));
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return DOTween.Register(new Tweener(duration, () => SetAlpha(target, endValue)));
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return DOTween.Register(new Tweener(duration, () => SetAlpha(target, endValue)));
        }

        /// <summary>
        /// richTextEnabled, scrambleMode and scrambleChars are ignored, and the whole text is set
        /// at the end; DOTween reveals it one character at a time.
        /// </summary>
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            return DOTween.Register(new Tweener(duration, () => target.text = endValue));
        }

        private static void SetAlpha(Graphic target, float alpha)
        {
            Color color = target.color;
            color.a = alpha;
            target.color = color;
        }
    }
}
