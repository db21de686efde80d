using System;
using UnityEngine;

namespace yaga.code.game.utils
{
    /// <summary>
    /// A curve whose input is multiplied by InputScale and whose output by Scale. A new one has an
    /// empty curve and gives 0.
    /// </summary>
    [Serializable]
    public class ScaledCurve
    {
        public AnimationCurve Curve = new AnimationCurve();
        public float Scale = 1f;
        public float InputScale = 1f;

        public float GetValue(float input)
        {
            return Curve.Evaluate(input * InputScale) * Scale;
        }

        /// <summary>
        /// The value at time, weighted by how far the direction is pushed: nothing without a
        /// direction.
        /// </summary>
        public float GetValue(float time, Vector2 direction)
        {
            return GetValue(time) * Mathf.Min(direction.magnitude, 1f);
        }
    }
}
