/*
 * Raises the pushback of a named combat move each time it starts by setting the active move's
 * Damager pushback bonus and recalculating the move's attack values. OnApply stores the target,
 * caches CombatMoves and subscribes to the entity's own events, and OnRemoved unsubscribes.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Add Pushback on CM")]
    internal class AddPushbackToCM : BuffEffect
    {
        [Strings.YagaPropertyAttribute("yaga.code.game.Strings+CombatMoveNames.Values")]   public string      TargetCombatMove;
        public float                                                        PushbackDistance = 3f;
        
        private Entity buffTarget;
        private CombatMoves cm;
        
        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);

            this.buffTarget = buffTarget;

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

                if (args.Settings.Name == TargetCombatMove && cm)
                {
                    var damager = cm.ActiveCombatMove.GetComponent<Damager>();
                    
                    // Takes the larger value, so the bonus never drops: an existing bonus of 1
                    // becomes 3 with the default PushbackDistance, while an existing 4 stays 4.
                    float pushbackDistance = Mathf.Max(damager.DamageMods.PushbackDistanceBonus, PushbackDistance);
                    damager.DamageMods.PushbackDistanceBonus = pushbackDistance;
                    // Called after the bonus changes so the active move's attack values include
                    // it.
                    cm.ActiveCombatMove.RecalculateAttackValues();
                }
            }
        }
    }
}
