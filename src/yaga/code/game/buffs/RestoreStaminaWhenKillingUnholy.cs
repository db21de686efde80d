/*
 * Restores stamina to the buff holder when it kills an entity tagged "unclean". OnApply caches the
 * holder, its CharacterStats and a callback delegate. Each OnFirstFrame buff event then hands that
 * callback to ProcessPersistentEvents for global EntityKilled events, under a fixed unique name.
 * The reward comes from the global bus, not from the buff's own hit events.
 */
using ui;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.behaviours;
using yaga.code.game.utils;
using yaga.code.game.vfx_n_audio;
using Globals = yaga.code.game.utils.Globals;

namespace yaga.code.game.buffs
{
    
    [AddComponentMenu("Yaga/Buffs/Buff - Recover willpower when killing others")]
    internal class RestoreStaminaWhenKillingUnholy : BuffEffect
    {
        private CharacterStats state;
        /// <summary>
        /// The delegate is built once in OnApply, so every ProcessPersistentEvents call passes the
        /// same instance along with UniqueName.
        /// </summary>
        private YagaBusSystem.FrameEventCallback OnEntityKilled_cb;
        const string UniqueName = "RestoreStaminaWhenKillingUnholy";

        public float StaminaRestored = 10.0f;

        Entity buffTarget;
        CharacterStats charStats;
        
        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);

            OnEntityKilled_cb = OnEntityKilled;

            this.buffTarget = buffTarget;
            charStats = buffTarget.GetComponent<CharacterStats>();
        }

        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {

            if ( eventId == BuffEvent.OnFirstFrame)
            {
                Globals.Instance.Events.ProcessPersistentEvents((uint)YagaEvent.EntityKilled, UniqueName, OnEntityKilled_cb);
            }
            
            base.OnBuffEvent(eventId, buffTarget, other);
        }

        private void OnEntityKilled(YagaEventArgs eventArgs)
        {
            var args = eventArgs as EntityKilledEventArgs;
            // Each reference is tested with Unity's implicit bool, so a missing or destroyed
            // entity, killer or stats component skips the reward. Only kills whose Killer is this
            // buff's holder count.
            if (args.Entity && args.Entity.HasTag("unclean") && buffTarget && args.Killer && args.Killer == buffTarget && charStats)
            {
                charStats.RecoverStamina(StaminaRestored);
            }
        }
    }
}
