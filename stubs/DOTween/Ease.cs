// Stand-in for DOTween (DG.Tweening): the eases that the game names, by their standard (Penner) formulas,
// on a normalised time t in [0, 1]. Unset, the value of an Ease field left unset, takes DOTween's default
// ease, OutQuad.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only some of DOTween's eases are listed, so their numbers differ from DOTween's, where
    /// Linear, InSine and others come between (OutQuad is 2 here, 6 in DOTween).
    /// </summary>
    public enum Ease
    {
        Unset,
        InOutSine,
        OutQuad,
        InOutQuad,
        OutQuart,
        InExpo,
        OutExpo,
        OutElastic,
        InBack,
        OutBack,
        OutBounce
    }

    internal static class Eases
    {
        internal const float DefaultOvershoot = 1.70158f;
        const float TwoPi = 2f * Mathf.PI;

        internal static float Evaluate(Ease ease, float t, float overshootOrAmplitude)
        {
            switch (ease)
            {
                case Ease.InOutSine:
                    return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.OutQuart:
                    return 1f - Pow4(t - 1f);
                case Ease.InExpo:
                    return t == 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
                case Ease.OutExpo:
                    return t == 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
                case Ease.OutElastic:
                    return OutElastic(t, overshootOrAmplitude);
                case Ease.InBack:
                    return t * t * ((overshootOrAmplitude + 1f) * t - overshootOrAmplitude);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((overshootOrAmplitude + 1f) * t + overshootOrAmplitude) + 1f;
                case Ease.OutBounce:
                    return OutBounce(t);
                default:
                    return -t * (t - 2f);
            }
        }

        static float Pow4(float x) => x * x * x * x;

        /// <summary>Penner's elastic out with the period 0.3; an amplitude below 1 counts as 1.</summary>
        static float OutElastic(float t, float amplitude)
        {
            // The period is fixed here; DOTween uses a period set through SetEase, and 0.3 only
            // when none is set.
            const float period = 0.3f;
            if (t == 0f || t == 1f) return t;
            float s;
            if (amplitude < 1f)
            {
                amplitude = 1f;
                s = period / 4f;
            }
            else s = period / TwoPi * (float)Math.Asin(1f / amplitude);
            return amplitude * Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - s) * TwoPi / period) + 1f;
        }

        static float OutBounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
            if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
            return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
        }
    }
}
