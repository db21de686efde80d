/*
 * Attaches an extra on-hit buff to one named combat move of the buffed entity each time that move
 * starts. OnApply subscribes to the entity's own events and caches its CombatMoves, and OnRemoved
 * unsubscribes. OnEntityEvents reaches into the active move's Damager to append the buff.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    internal class AddBuffToCM : BuffEffect
    {
        [Strings.YagaPropertyAttribute("yaga.code.game.Strings+CombatMoveNames.Values")]   public string      TargetCombatMove;
        public Buff     BuffToAdd;
        
        private CombatMoves cm;
        
        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);

            buffTarget.RegisterForEvents(OnEntityEvents);
            
            cm = buffTarget.GetComponent<CombatMoves>();
        }
        
        public override void OnRemoved(Entity buffTarget)
        {
            base.OnRemoved(buffTarget);
            
            buffTarget.UnregisterFromEvents(OnEntityEvents);
        }

        private void OnEntityEvents(uint eventId, YagaEventArgs eventArgs)
        {
            if (eventId == CombatMoveEvents.CM_STARTED)
            {
                var args = eventArgs as CombatMoveEventArgs;

                // The name must match a CombatMoveNames value exactly; cm is null when the entity
                // has no CombatMoves component.
                if (args.Settings.Name == TargetCombatMove && cm)
                {
                    var damager = cm.ActiveCombatMove.GetComponent<Damager>();
                    
                    // Each matching start appends one more entry to OnHitBuffs; the buff goes into
                    // the active move's damager data rather than onto the entity.
                    damager.DamagerData.OnHitBuffs.Add(BuffToAdd);
                }
            }
        }
    }
}
