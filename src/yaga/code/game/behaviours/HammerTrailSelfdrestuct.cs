/*
 * Once StartCountdown is set, adds game time each frame, and after Countdown seconds resets itself
 * and recycles its parent object, or this object if it has no parent.
 */
using yaga.code.game.utils;
using UnityEngine;

namespace yaga.code.game.behaviours
{
    public class HammerTrailSelfdrestuct : yaga.code.engine.YagaBehaviour
    {
        
        public float Countdown = 3.0f;
        public bool StartCountdown;
        private float timelapse;

        private void Update()
        {
            if(StartCountdown)
            {
                timelapse += YagaTime.GetElapsedGameTime(this.entity);
                if (timelapse >= Countdown)
                {
                    // The timer and flag are reset first, so the countdown starts from zero the
                    // next time StartCountdown is set.
                    timelapse = 0f;
                    StartCountdown = false;
                    // When a parent exists, the parent is recycled instead of this object.
                    if (transform.parent)
                    {
                        transform.parent.gameObject.Recycle();
                    }
                    else
                    {
                        transform.gameObject.Recycle();
                    }
                }
            }
        }
    }
}
