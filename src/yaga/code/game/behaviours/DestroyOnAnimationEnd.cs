/*
 * Disables the entity and recycles this object when any animation named in Animations reports
 * Complete.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using System.Linq;
using yaga.code.engine;
using yaga.code.game.utils;
using System;

namespace yaga.code.game.behaviours
{
    [RequireComponent(typeof(AnimationPlayback))]
    public class DestroyOnAnimationEnd : YagaBehaviour
    {
        [SpineAnimation(includeNone: true)]
        public List<string> Animations;

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            if(eventId != YagaEvents.AnimationEvent)
            {
                return;
            }
            var animationEventArgs = eventArgs as AnimationEventArgs;
            if(Animations.Contains(animationEventArgs.AnimationName) && animationEventArgs.AnimationEvent == "Complete")
            {
                // The entity is disabled before the object is recycled, so it takes no further
                // part in the game once removed.
                entity.DisableEntity();
                gameObject.Recycle();
            }
        }
    }
}
