/*
 * When this entity is destroyed, posts a self event to the assigned barrierRoot entity telling it
 * to remove its path barrier.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;
using yaga.code.engine.audio;

namespace yaga.code.game.behaviours
{
    public class RemoveBarrierOnDeath : YagaBehaviour
    {
        /// <summary>
        /// Must be assigned in the inspector; the Destroyed handler uses it without a check.
        /// </summary>
        public Entity barrierRoot;

        public RemoveBarrierOnDeath()
        { }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            if (eventId == YagaEvents.Destroyed)
            {
                barrierRoot.PostSelfEvent(YagaEvents.SkazkaPathRemoveBarrier);
            }
        }
    }
}
