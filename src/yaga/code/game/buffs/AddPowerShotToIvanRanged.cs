/*
 * Turns on the power shot of a named ranged move by copying three multipliers onto its
 * CM_IvanRanged component each time that move starts. OnApply subscribes to the entity's own
 * events and caches CombatMoves, and OnRemoved unsubscribes.
 */
using UnityEngine;
using yaga.code.engine;

namespace yaga.code.game.buffs
{
	internal class AddPowerShotToIvanRanged : BuffEffect
    {
        [Strings.YagaPropertyAttribute("yaga.code.game.Strings+CombatMoveNames.Values")] public string TargetCombatMove;   
        /// <summary>
        /// Defaults give triple damage, 1.5 times range and 1.5 times attack speed for the power
        /// shot.
        /// </summary>
        public float PowerShotDamageMultiplier = 3f;
        public float PowerShotRangeMultiplier = 1.5f;
        public float PowerShotAttackSpeedMultiplier = 1.5f;
        
        private combat.CombatMoves   cm;

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            
            buffTarget.RegisterForEvents(OnEntityEvents);
            
            cm = buffTarget.GetComponent<combat.CombatMoves>();
        }
        
        public override void OnRemoved(Entity buffTarget)
        {
            base.OnRemoved(buffTarget);
            
            buffTarget.UnregisterFromEvents(OnEntityEvents);
        }

        private void OnEntityEvents(uint eventId, engine.YagaEventArgs eventArgs)
        {
            if (eventId == game.combat.CombatMoveEvents.CM_STARTED)
            {
                var args = eventArgs as engine.CombatMoveEventArgs;

                if (args.Settings.Name == TargetCombatMove && cm)
                {
                    var ivanRangedCM = cm.ActiveCombatMove.GetComponent<combat.moves.CM_IvanRanged>();
                    
                    // Written on every matching start, so edits to these fields take effect at the
                    // next use of the move.
                    ivanRangedCM.PowerShotDamageMultiplier = PowerShotDamageMultiplier;
                    ivanRangedCM.PowerShotRangeMultiplier = PowerShotRangeMultiplier;
                    ivanRangedCM.PowerShotAttackSpeedMultiplier = PowerShotAttackSpeedMultiplier;
                }
            }
        }
    }
}
