using System;

namespace global
{
    /// <summary>
    /// A value that moves linearly from a start to an end over a span of time, advanced by the
    /// caller's Update; TransitionEnded fires once when it arrives.
    /// </summary>
    public class Transition1D
    {
        float start;
        float end;
        float duration;
        float elapsed;
        bool running;

        public event Action TransitionEnded;

        public float Value { get; private set; }

        public void SetNewParameters(float startValue, float endValue, TimeSpan time)
        {
            start = startValue;
            end = endValue;
            duration = (float)time.TotalSeconds;
            elapsed = 0.0f;
            Value = start;
            running = true;
        }

        public void Update(float deltaTime)
        {
            if (!running)
            {
                return;
            }

            elapsed += deltaTime;
            if (elapsed < duration)
            {
                Value = start + (end - start) * (elapsed / duration);
                return;
            }

            Value = end;
            running = false;
            TransitionEnded?.Invoke();
        }
    }
}
