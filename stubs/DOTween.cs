// Stand-in for the DOTween tweening plug-in: linear tweens and sequences driven by the host's frame loop.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// A tween runs from its first update, which comes on the frame after it was made, for its duration. One in a
    /// sequence is driven by that sequence only.
    /// </summary>
    public abstract class Tween
    {
        private static readonly List<Tween> Active = new List<Tween>();
        private static readonly List<Tween> Made = new List<Tween>();

        static Tween()
        {
            Host.Frame += Tick;
        }

        private static void Tick()
        {
            float dt = Time.deltaTime;
            Active.RemoveAll(t => t.Nested || t.Advance(dt) >= 0);
            Active.AddRange(Made);
            Made.Clear();
        }

        internal bool Nested;
        internal TweenCallback OnCompleted;
        private bool _complete;
        private TaskCompletionSource<bool> _completion;

        protected Tween()
        {
            Made.Add(this);
        }

        /// <summary>Moves the tween on by dt; gives the time left over once it has completed, else a negative number.</summary>
        internal abstract float Advance(float dt);

        protected void Complete()
        {
            _complete = true;
            OnCompleted?.Invoke();
            _completion?.SetResult(true);
        }

        /// <summary>Completes after the tween; what awaits it goes on through the frame loop.</summary>
        public Task AsyncWaitForCompletion()
        {
            if (_complete)
            {
                return Task.CompletedTask;
            }
            _completion ??= new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            return _completion.Task;
        }
    }

    /// <summary>A tween of one value: begin reads the start value and gives the setter for a progress from 0 to 1.</summary>
    public class Tweener : Tween
    {
        private readonly float _duration;
        private readonly Func<Action<float>> _begin;
        private Action<float> _set;
        private float _elapsed;

        internal Tweener(float duration, Func<Action<float>> begin)
        {
            _duration = duration;
            _begin = begin;
        }

        internal override float Advance(float dt)
        {
            _set ??= _begin();
            _elapsed += dt;
            _set(_elapsed < _duration ? _elapsed / _duration : 1f);
            if (_elapsed < _duration)
            {
                return -1f;
            }
            Complete();
            return _elapsed - _duration;
        }
    }

    /// <summary>Tweens and intervals played one after another.</summary>
    public class Sequence : Tween
    {
        private readonly Queue<Tween> _items = new Queue<Tween>();

        public Sequence Append(Tween t)
        {
            t.Nested = true;
            _items.Enqueue(t);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            return Append(new Tweener(interval, () => p => { }));
        }

        internal override float Advance(float dt)
        {
            while (_items.Count > 0)
            {
                dt = _items.Peek().Advance(dt);
                if (dt < 0)
                {
                    return dt;
                }
                _items.Dequeue();
            }
            Complete();
            return dt;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.OnCompleted = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new Tweener(duration, () =>
            {
                float from = target.alpha;
                return p => target.alpha = from + (endValue - from) * p;
            });
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return new Tweener(duration, () =>
            {
                float from = target.volume;
                return p => target.volume = from + (endValue - from) * p;
            });
        }

        public static Tweener DOAnchorPos3DX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(duration, () =>
            {
                float from = target.anchoredPosition3D.x;
                return p =>
                {
                    Vector3 pos = target.anchoredPosition3D;
                    pos.x = from + (endValue - from) * p;
                    if (snapping)
                    {
                        pos.x = (float)Math.Round(pos.x);
                    }
                    target.anchoredPosition3D = pos;
                };
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(duration, () =>
            {
                Vector3 from = target.localScale;
                return p => target.localScale = from + (endValue - from) * p;
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }
    }
}
