/*
 * Switches the wind effect to its looping idle animation once the "start" animation completes. It
 * does this by posting a CHANGE_ANIMATION event to its own entity.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
  public class StuhacBossWindBehaviour : YagaBehaviour
  {
    AnimationPlayback animPlayback;

    void Start()
    {
      animPlayback = GetComponent<AnimationPlayback>();
    }

    protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
    {
      base.OnSelfEvent(eventId, eventArgs);

      if (eventId == (uint)YagaEventType.ANIMATION_EVENT)
      {
        AnimationEventArgs _eventArgs = eventArgs as AnimationEventArgs;

        // Both the animation name and the event name must match; other animation events reach only
        // the base handler.
        if (_eventArgs.AnimationName == "start" && _eventArgs.AnimationEvent == "Complete")
        {
          AnimationChangingEventArgs args = new AnimationChangingEventArgs
          {
            AnimationName = "idle",
            Loop = true,
            TimeScale = 1f,
            DoNothingIfSameAnimation = true
          };
          entity.PostSelfEvent((uint)YagaEventType.CHANGE_ANIMATION, args);
        }
      }
    }
  }
}
