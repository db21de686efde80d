/*
 * Holds an animation's length, its elapsed time and a normalized form of that time.
 */
using UnityEngine;
using yaga.code.utils;

namespace yaga.code.game.behaviours
{
   public struct AnimationTimingData
   {
      public float Duration;
      public float CurrentTime;
      public float NormalizedCurrentTime;
   }
}
