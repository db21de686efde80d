/*
 * Gives the buff's own holder a second buff whenever a reputation change for the configured
 * personality targets the buffed entity. OnApply caches the callback, the target and its
 * BuffHolder. When the buff reports Applied, OnBuffEvent hands REP_CHANGED, a fixed key and that
 * callback to the global event system, and HandlePersonalityEvent filters each event by target and
 * personality ID.
 */
using UnityEngine;
using yaga.code.engine.systems;
using yaga.code.game.combat.datatypes;
using yaga.code.game.behaviours;
using yaga.code.game.utils;
using yaga.code.engine;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Add buff on personality event")]
    internal class AddBuffOnPersonalityIncreased : BuffEffect
    {   
        public string TargetPersonalityID;
        public Buff   BuffToBeAppliedOnHit;
        
        private Entity buffTarget;
        private BuffHolder bh;
        private string uniqueName = nameof(AddBuffOnPersonalityIncreased);
        
        private YagaBusSystem.FrameEventCallback HandlePersonalityEvent_cb;

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            // Created before base.OnApply so the delegate already exists by the time OnBuffEvent
            // sees Applied.
            HandlePersonalityEvent_cb = HandlePersonalityEvent;
            
            base.OnApply(buffTarget, buffDuration);
            this.buffTarget = buffTarget;
            // May be null when the target has no BuffHolder; the handler checks before use.
            bh = buffTarget.GetComponent<BuffHolder>();
        }

        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            base.OnBuffEvent(eventId, buffTarget, other, hitResults);
            if (eventId == BuffEvent.Applied)
                Globals.Instance.Events.ProcessPersistentEvents(game.CharacterStatsEvents.REP_CHANGED, uniqueName, HandlePersonalityEvent_cb);
        }
        
        private void HandlePersonalityEvent(YagaEventArgs eventArgs)
        {
            var castedArgs = eventArgs as ReputationChangedEventArgs;
            // Both conditions must hold: a change for the right personality on a different entity,
            // or for this entity on another personality, is ignored.
            if (castedArgs.Target == buffTarget && castedArgs.PersonalityID == TargetPersonalityID)
            {
                if (bh)
                    bh.AddBuff(BuffToBeAppliedOnHit);
            }
        }          
    }
}
