// Stand-in for DOTween (DG.Tweening): the settings and controls of a tween that the game calls
// (SetEase, SetDelay, SetUpdate, SetRelative, OnComplete, OnUpdate; Kill, Play, Pause, WaitForCompletion).
using System.Collections;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.easeType = ease;
            return t;
        }

        /// <summary>The overshoot of a Back ease, or the amplitude of an Elastic ease.</summary>
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            t.easeType = ease;
            t.easeOvershootOrAmplitude = overshoot;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>True: the tween runs on unscaled time, regardless of Time.timeScale.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        /// <summary>The end value is taken as an offset from the start value.</summary>
        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.isRelative = true;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Kills the tween; with complete, it first goes to its end and calls OnComplete.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (!t.active) return;
            if (complete) t.Finish();
            TweenManager.Kill(t);
        }

        public static T Play<T>(this T t) where T : Tween
        {
            t.playing = true;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.playing = false;
            return t;
        }

        /// <summary>A yield instruction for a coroutine that waits until the tween completes or is killed.</summary>
        public static YieldInstruction WaitForCompletion(this Tween t) => new TweenWait(t);

        sealed class TweenWait : YieldInstruction, IEnumerator
        {
            readonly Tween tween;

            internal TweenWait(Tween tween) { this.tween = tween; }

            public object Current => null;
            public bool MoveNext() => tween.active && !tween.completed;
            public void Reset() { }
        }
    }
}
