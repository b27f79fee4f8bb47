// Replacement for the DOTween library, written here from the game's calls: eased tweens advanced once a frame,
// with loops, delays, sequences and completion callbacks. A tween whose target was destroyed is killed
// silently.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InSine,
        InOutSine,
        InQuad,
        OutQuad,
        OutQuart,
        OutBounce,
        InOutBack
    }

    public enum LoopType
    {
        Yoyo
    }

    public class Tween
    {
        internal float duration;
        internal float delay;
        internal float elapsed;
        internal int loops = 1;
        internal bool yoyo;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;

        public bool active { get; internal set; } = true;

        public void Kill() => active = false;

        public bool IsActive() => active;

        public bool IsPlaying() => active;

        internal virtual bool Dead => false;

        /// <summary>
        /// Advances the tween; true once it has ended.
        /// </summary>
        internal virtual bool Step(float dt) => true;
    }

    public class Tweener : Tween
    {
        internal UnityEngine.Object target;
        internal Func<Action<float>> begin;
        Action<float> apply;

        internal override bool Dead => target == null;

        internal override bool Step(float dt)
        {
            if (apply == null)
            {
                delay -= dt;
                if (delay > 0)
                {
                    return false;
                }
                // Start values are taken when the tween starts, after its delay.
                apply = begin();
            }
            elapsed += dt;
            // Unlike DOTween, which plays SetLoops(-1) forever, a negative loop count here makes
            // duration * loops negative, so the tweener applies its end value on its first step
            // and ends.
            float t = Math.Min(elapsed, duration * loops);
            int loop = Math.Min((int)(t / duration), loops - 1);
            float p = (t - loop * duration) / duration;
            apply(DOTween.Evaluate(ease, yoyo && loop % 2 == 1 ? 1 - p : p));
            return elapsed >= duration * loops;
        }
    }

    public class Sequence : Tween
    {
        internal List<Tween> items = new List<Tween>();
        int index;

        internal override bool Dead => items.Exists(t => t.Dead);

        /// <summary>
        /// Plays its tweens one after another; each one's OnComplete fires when it ends.
        /// </summary>
        internal override bool Step(float dt)
        {
            // Only the items' own delays and loops count: a delay or loops set on the Sequence
            // itself do nothing in this stub, whereas DOTween delays or repeats the whole
            // sequence.
            if (index < items.Count && items[index].Step(dt))
            {
                items[index].active = false;
                items[index++].onComplete?.Invoke();
            }
            return index >= items.Count;
        }
    }

    public static class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence() => Add(new Sequence());

        internal static T Add<T>(T tween) where T : Tween
        {
            tweens.Add(tween);
            return tween;
        }

        internal static void Step(float dt)
        {
            foreach (var tween in tweens.ToArray())
            {
                if (!tween.active || tween.Dead)
                {
                    tween.active = false;
                    tweens.Remove(tween);
                }
                else if (tween.Step(dt))
                {
                    tween.active = false;
                    tweens.Remove(tween);
                    tween.onComplete?.Invoke();
                }
            }
        }

        internal static float Evaluate(Ease ease, float p)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return p;
                case Ease.InSine:
                    return 1 - (float)Math.Cos(p * Math.PI / 2);
                case Ease.InOutSine:
                    return (1 - (float)Math.Cos(p * Math.PI)) / 2;
                case Ease.InQuad:
                    return p * p;
                case Ease.OutQuart:
                    return 1 - (1 - p) * (1 - p) * (1 - p) * (1 - p);
                case Ease.OutBounce:
                    if (p < 1 / 2.75f)
                    {
                        return 7.5625f * p * p;
                    }
                    if (p < 2 / 2.75f)
                    {
                        return 7.5625f * (p -= 1.5f / 2.75f) * p + 0.75f;
                    }
                    if (p < 2.5f / 2.75f)
                    {
                        return 7.5625f * (p -= 2.25f / 2.75f) * p + 0.9375f;
                    }
                    return 7.5625f * (p -= 2.625f / 2.75f) * p + 0.984375f;
                case Ease.InOutBack:
                    const float s = 1.70158f * 1.525f;
                    return p < 0.5f
                        ? 2 * p * 2 * p * ((s + 1) * 2 * p - s) / 2
                        : ((2 * p - 2) * (2 * p - 2) * ((s + 1) * (2 * p - 2) + s) + 2) / 2;
                default:
                    return 1 - (1 - p) * (1 - p);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.yoyo = loopType == LoopType.Yoyo;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>
        /// Tweens play as soon as they are made, so this only hands the tween back.
        /// </summary>
        public static T Play<T>(this T t) where T : Tween => t;

        public static Sequence Append(this Sequence s, Tween t)
        {
            DOTween.tweens.Remove(t);
            s.items.Add(t);
            return s;
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(UnityEngine.Object target, float duration, Func<Action<float>> begin) => DOTween.Add(new Tweener { target = target, duration = duration, begin = begin });

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) => To(target, duration, () =>
        {
            Vector3 start = target.localScale;
            return p => target.localScale = start + (endValue - start) * p;
        });

        public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(Vector3.one * endValue, duration);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) => To(target, duration, () =>
        {
            Vector3 start = target.position;
            return p => target.position = start + (endValue - start) * p;
        });

        public static Tweener DOMoveY(this Transform target, float endValue, float duration) => To(target, duration, () =>
        {
            float start = target.position.y;
            return p => target.position = new Vector3(target.position.x, start + (endValue - start) * p, target.position.z);
        });

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) => To(target, duration, () =>
        {
            Quaternion start = target.rotation;
            return p => target.rotation = Quaternion.Lerp(start, Quaternion.Euler(endValue), p);
        });

        public static Tweener DOColor(this Material target, Color endValue, float duration) => To(target, duration, () =>
        {
            Color start = target.color;
            return p => target.color = Color.Lerp(start, endValue, p);
        });

        public static Tweener DOColor(this Graphic target, Color endValue, float duration) => To(target, duration, () =>
        {
            Color start = target.color;
            return p => target.color = Color.Lerp(start, endValue, p);
        });

        public static Tweener DOFieldOfView(this Camera target, float endValue, float duration) => To(target, duration, () =>
        {
            float start = target.fieldOfView;
            return p => target.fieldOfView = start + (endValue - start) * p;
        });
    }
}
