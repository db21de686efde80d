using System;
using UnityEngine;

namespace yaga.code.game.utils
{
    /// <summary>
    /// One shaking axis: a sine of the given amplitude and frequency (in cycles per second). The
    /// phase lives with the caller, which starts it at a random offset so the axes do not move in
    /// step.
    /// </summary>
    [Serializable]
    public struct SineShaker
    {
        public float Amplitude;
        public float Frequency;

        /// <summary>
        /// The value at the phase of the last Update.
        /// </summary>
        public float CurrentValue { get; private set; }

        public float GetInitialOffset()
        {
            return UnityEngine.Random.Range(0f, Mathf.PI * 2f);
        }

        public void Update(float elapsed, ref float offset)
        {
            offset += elapsed * Frequency * Mathf.PI * 2f;
            CurrentValue = Amplitude * Mathf.Sin(offset);
        }
    }
}
