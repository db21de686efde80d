// Stand-in for DOTween (DG.Tweening): Tween, Tweener and Sequence. A tween runs on the engine stand-in's
// time (Time.deltaTime, or Time.unscaledDeltaTime after SetUpdate(true)), waits out its delay, takes its
// start value when it starts, eases its value over its duration, calls OnUpdate each update and OnComplete
// at the end, then is killed. A tween whose target is destroyed is killed without its callbacks, and one whose
// target is missing (null) is killed when it fails, as DOTween's safe mode does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        /// <summary>The overshoot of the Back eases, or the amplitude of the Elastic eases.</summary>
        public float easeOvershootOrAmplitude = Eases.DefaultOvershoot;

        internal Ease easeType = Ease.OutQuad;
        internal float delay;
        internal bool isIndependentUpdate;
        internal bool isRelative;
        internal object target;
        internal TweenCallback onComplete;
        internal bool active = true, playing = true, started, completed;
        float elapsed;

        protected Tween() => TweenManager.Add(this);

        internal abstract float Duration { get; }

        /// <summary>Takes the start values; a tween does it when it starts, after its delay.</summary>
        internal virtual void Startup() { }

        /// <summary>Puts the tween at a position within its duration.</summary>
        internal abstract void Goto(float position);

        internal bool TargetDestroyed => target is UnityEngine.Object o && !o;

        /// <summary>Advances a tween that runs by itself (not inside a Sequence).</summary>
        internal void Advance(float deltaTime)
        {
            if (TargetDestroyed)
            {
                TweenManager.Kill(this);
                return;
            }
            elapsed += deltaTime;
            if (elapsed < delay) return;
            Step(Mathf.Min(elapsed - delay, Duration));
            if (completed && active) TweenManager.Kill(this);
        }

        /// <summary>Starts the tween if needed, puts it at the position, calls OnUpdate and, at the end, OnComplete.</summary>
        internal void Step(float position)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            Goto(position);
            if (position >= Duration && !completed)
            {
                completed = true;
                TweenManager.Call(onComplete);
            }
        }

        internal void Finish()
        {
            if (!completed) Step(Duration);
        }

        internal float Eased(float position, float duration) =>
            duration <= 0f ? 1f : Eases.Evaluate(easeType, Mathf.Clamp01(position / duration), easeOvershootOrAmplitude);
    }

    public abstract class Tweener : Tween { }

    /// <summary>A value tweened from where it is when the tween starts to an end value.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, T> add;
        readonly T endValue;
        readonly float duration;
        T from, to;

        internal ValueTweener(object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
            this.add = add;
        }

        internal override float Duration => duration;

        internal override void Startup()
        {
            from = getter();
            to = isRelative ? add(from, endValue) : endValue;
        }

        internal override void Goto(float position) => setter(lerp(from, to, Eased(position, duration)));
    }

    /// <summary>A shake: the value moves through random offsets around where it was and returns there at the end.</summary>
    internal sealed class ShakeTweener : Tweener
    {
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly float duration, strength, randomness;
        readonly int vibrato;
        readonly bool snapping, fadeOut;
        Vector3 origin;
        Vector3[] points;

        internal ShakeTweener(object target, Func<Vector3> getter, Action<Vector3> setter, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.duration = duration;
            this.strength = strength;
            this.vibrato = vibrato;
            this.randomness = randomness;
            this.snapping = snapping;
            this.fadeOut = fadeOut;
        }

        internal override float Duration => duration;

        internal override void Startup()
        {
            origin = getter();
            int count = Math.Max(2, (int)(vibrato * duration));
            points = new Vector3[count + 2];
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int i = 1; i <= count; i++)
            {
                float size = fadeOut ? strength * (count - i + 1) / count : strength;
                points[i] = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0f) * size;
                angle = angle - 180f + UnityEngine.Random.Range(-randomness, randomness);
            }
        }

        internal override void Goto(float position)
        {
            int segments = points.Length - 1;
            float along = (duration <= 0f ? 1f : Mathf.Clamp01(position / duration)) * segments;
            int i = Math.Min((int)along, segments - 1);
            Vector3 value = origin + Vector3.Lerp(points[i], points[i + 1], along - i);
            if (snapping) value = new Vector3(Mathf.Round(value.x), Mathf.Round(value.y), Mathf.Round(value.z));
            setter(value);
        }
    }

    /// <summary>Tweens and callbacks placed on one timeline; a nested tween's delay moves it later on the timeline.</summary>
    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
            public float Start => at + (tween?.delay ?? 0f);
            public float End => Start + (tween?.Duration ?? 0f);
        }

        readonly List<Item> items = new List<Item>();
        float intervalEnd;

        internal Sequence() { }

        internal override float Duration => Math.Max(intervalEnd, items.Count == 0 ? 0f : items.Max(i => i.End));

        public Sequence Append(Tween t) => Insert(Duration, t);

        public Sequence Insert(float atPosition, Tween t)
        {
            TweenManager.Nest(t);
            items.Add(new Item { at = atPosition, tween = t });
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add(new Item { at = Duration, callback = callback });
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            intervalEnd = Duration + interval;
            return this;
        }

        internal override void Goto(float position)
        {
            foreach (Item item in items.ToArray())
            {
                if (!active) return;
                if (item.callback != null)
                {
                    if (!item.fired && position >= item.at)
                    {
                        item.fired = true;
                        TweenManager.Call(item.callback);
                    }
                    continue;
                }
                Tween t = item.tween;
                if (t.completed || !t.active || position < item.Start) continue;
                if (t.TargetDestroyed)
                {
                    t.active = false;
                    continue;
                }
                t.Step(Mathf.Min(position - item.Start, t.Duration));
            }
        }

        internal IEnumerable<Tween> Nested => items.Where(i => i.tween != null).Select(i => i.tween);
    }

    /// <summary>The tweens that run, updated each frame after the scripts' Update.</summary>
    internal static class TweenManager
    {
        static readonly List<Tween> running = new List<Tween>();

        static TweenManager() => EngineLoop.Updated += Update;

        internal static void Add(Tween t) => running.Add(t);

        /// <summary>A tween placed in a Sequence is run by it, not by itself.</summary>
        internal static void Nest(Tween t) => running.Remove(t);

        static void Update()
        {
            foreach (Tween t in running.ToArray())
            {
                if (!t.active || !t.playing) continue;
                try
                {
                    t.Advance(t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
                }
                catch (NullReferenceException)
                {
                    // DOTween's safe mode: a tween whose target is missing is killed.
                    Debug.LogWarning("DOTween: a tween's target is missing; the tween is killed");
                    Kill(t);
                }
            }
        }

        internal static void Kill(Tween t)
        {
            t.active = false;
            running.Remove(t);
            if (t is Sequence s)
                foreach (Tween nested in s.Nested) nested.active = false;
        }

        internal static int KillTarget(object target, bool complete)
        {
            var found = running.Where(t => t.active && ReferenceEquals(t.target, target)).ToList();
            foreach (Tween t in found)
            {
                if (complete) t.Finish();
                Kill(t);
            }
            return found.Count;
        }

        /// <summary>Calls a tween callback; an error in it is logged and the tweens go on, as DOTween's safe mode does.</summary>
        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
