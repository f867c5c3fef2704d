// Stand-in for DOTween's core (DG.Tweening: Tween, Tweener, Sequence, DOTween): a tween reaches its end value and calls its
// callbacks once its duration has passed in PlayerLoop frames; values jump to the end, there is no interpolation.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease
    {
        Unset,
        Linear,
        OutQuad,
        OutCubic,
        OutCirc,
        OutElastic,
        OutBack,
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
    }

    public enum ScrambleMode
    {
        None,
    }

    public abstract class Tween
    {
        private const float Epsilon = 0.0001f;

        internal float Duration;
        internal int Loops = 1;
        internal LoopType LoopType;
        internal Ease Ease = Ease.OutQuad;
        internal TweenCallback Completed;
        internal bool Killed;
        internal bool Nested;

        private float _elapsed;
        private int _completedLoops;

        // Fires what is due at localTime (seconds from this tween's start, within one loop).
        internal abstract void FireUpTo(float localTime);

        // Makes the tween ready for its next loop.
        internal abstract void Rewind();

        internal static bool Reached(float time, float mark)
        {
            return time + Epsilon >= mark;
        }

        internal void Advance(float deltaTime)
        {
            if (Killed)
            {
                return;
            }
            _elapsed += deltaTime;
            while (!Killed)
            {
                if (!Reached(_elapsed, Duration))
                {
                    FireUpTo(_elapsed);
                    return;
                }
                FireUpTo(Duration);
                _completedLoops++;
                if (Loops >= 0 && _completedLoops >= Math.Max(Loops, 1))
                {
                    Killed = true;
                    DOTween.Run(Completed);
                    return;
                }
                // Infinite (-1) or more loops: start the next one.
                _elapsed -= Duration;
                Rewind();
                if (Duration <= 0f)
                {
                    return;
                }
            }
        }

        internal void KillTween(bool complete)
        {
            if (Killed)
            {
                return;
            }
            if (complete)
            {
                FireUpTo(Duration);
                DOTween.Run(Completed);
            }
            Killed = true;
        }
    }

    // A tween of one value: the setter gets the end value when the duration has passed.
    public class Tweener : Tween
    {
        private readonly Action _setEnd;
        private bool _done;

        internal Tweener(float duration, Action setEnd)
        {
            Duration = duration;
            _setEnd = setEnd;
        }

        internal override void FireUpTo(float localTime)
        {
            if (_done || !Reached(localTime, Duration))
            {
                return;
            }
            _done = true;
            try
            {
                _setEnd();
            }
            catch (Exception e)
            {
                Debug.LogError("Exception in a tween: " + e);
            }
            if (Nested)
            {
                DOTween.Run(Completed);
            }
        }

        internal override void Rewind()
        {
            _done = false;
        }
    }

    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float At;
            public Tween Tween;
            public TweenCallback Callback;
            public bool Fired;
        }

        private readonly List<Item> _items = new List<Item>();
        private float _appendAt;
        private bool _done;

        internal Sequence()
        {
        }

        internal void Add(float at, Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                tween.Nested = true;
                DOTween.Active.Remove(tween);
                Duration = Math.Max(Duration, at + tween.Duration);
            }
            Duration = Math.Max(Duration, at);
            Item item = new Item { At = at, Tween = tween, Callback = callback };
            int index = _items.Count;
            while (index > 0 && _items[index - 1].At > at)
            {
                index--;
            }
            _items.Insert(index, item);
        }

        internal float AppendAt
        {
            get { return _appendAt; }
            set
            {
                _appendAt = value;
                Duration = Math.Max(Duration, value);
            }
        }

        internal override void FireUpTo(float localTime)
        {
            foreach (Item item in _items.ToArray())
            {
                if (Killed || !Reached(localTime, item.At))
                {
                    continue;
                }
                if (item.Tween != null)
                {
                    item.Tween.FireUpTo(localTime - item.At);
                }
                else if (!item.Fired)
                {
                    item.Fired = true;
                    DOTween.Run(item.Callback);
                }
            }
            if (Nested && !_done && Reached(localTime, Duration))
            {
                _done = true;
                DOTween.Run(Completed);
            }
        }

        internal override void Rewind()
        {
            _done = false;
            foreach (Item item in _items)
            {
                item.Fired = false;
                if (item.Tween != null)
                {
                    item.Tween.Rewind();
                }
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> Active = new List<Tween>();

        public static float timeScale = 1f;

        public static Sequence Sequence()
        {
            return Register(new Sequence());
        }

        /// <summary>
        /// This stub never calls the getter; DOTween reads the start value through it when the
        /// tween starts.
        /// </summary>
        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Register(new Tweener(duration, () => setter(endValue)));
        }

        // Kills every tween without completing it.
        public static void Clear(bool destroy = false)
        {
            // destroy is ignored, and this stub pools nothing; DOTween's Clear also empties its
            // pools and resets their capacities, and with true it also resets its own settings.
            foreach (Tween tween in Active)
            {
                tween.Killed = true;
            }
            Active.Clear();
        }

        /// <summary>
        /// The body is empty in this stub; in DOTween this sets how many tweeners and sequences are
        /// pooled.
        /// </summary>
        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity)
        {
        }

        internal static T Register<T>(T tween) where T : Tween
        {
            Active.Add(tween);
            return tween;
        }

        // Called by PlayerLoop.RunFrame with the frame's scaled time step.
        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in Active.ToArray())
            {
                if (!tween.Nested)
                {
                    tween.Advance(deltaTime * timeScale);
                }
            }
            Active.RemoveAll(t => t.Killed || t.Nested);
        }

        internal static void Run(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogError("Exception in a tween callback: " + e);
            }
        }
    }
}
