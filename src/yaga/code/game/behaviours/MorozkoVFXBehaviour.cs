/*
 * Moves a Morozko VFX from its start animation into its idle loop. When the Complete event of the
 * "start" animation arrives as a self event, it posts a request to change to a looping "idle" at
 * time scale 1. Complete events from other animations fall through unchanged.
 */
using UnityEngine;
using yaga.code.engine;

namespace yaga.code.game.behaviours {
  internal class MorozkoVFXBehaviour : YagaBehaviour
  {
     private AnimationPlayback animPlayback;
    
    private void Start()
    {
        animPlayback = GetComponent<AnimationPlayback>();
    }
    
    
    protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
    {
        base.OnSelfEvent(eventId, eventArgs);
        
        if (eventId == EventIds.CombatAnimation.ANIMATION_EVENT)
        {
            var ax = eventArgs as AnimationEventArgs;
            // Both the animation name and the event must match, so a "Complete" from idle itself
            // does not post again.
            if (ax.AnimationName == "start" && ax.AnimationEvent == "Complete")
            {
                entity.PostSelfEvent(EventIds.CombatAnimation.CHANGE_ANIM,
                    new AnimationChangingEventArgs()
                    {   
                        AnimationName = "idle", Loop = true, DoNothingIfSameAnimation = true,
                        TimeScale = 1f
                    });
               
            }
        }
    }
  }
}
