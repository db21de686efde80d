/*
 * Gives one named combat move of the buff target a stun effect. OnApply subscribes to the target's
 * entity events and caches its CombatMoves. Whenever a move with the matching name starts, the
 * active move's Damager gets the configured stun chance and stun time bonus, and its attack values
 * are recalculated. OnRemoved unsubscribes the same handler.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Add stun to CM")]
    class AddStunToCM : BuffEffect
    {
        /// <summary>
        /// Matched against the started move's Settings.Name by exact string comparison.
        /// </summary>
        [Strings.YagaProperty("yaga.code.game.Strings+CombatMoveNames.Values")]
        public string TargetCombatMove;

        /// <summary>
        /// This is on a 0 to 100 scale and is written as is to DamageMods.StunChance.
        /// </summary>
        [Range(0, 100)]
        public float StunChance = 100;

        public float StunDuration = 1f;

        private CombatMoves cm;

        override public void OnApply(Entity buffTarget, float buffDuration)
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

        void OnEntityEvents(uint eventId, YagaEventArgs eventArgs)
        {
            if (eventId == GameEvents.FwEntityCombatMoveStarted)
            {
                CombatMoveEventArgs ea = eventArgs as CombatMoveEventArgs;
                if (ea.Settings.Name == TargetCombatMove)
                {
                    if (cm)
                    {
                        Damager damager = cm.ActiveCombatMove.GetComponent<Damager>();

                        // These values are written each time the move starts and overwrite
                        // whatever stun settings the damager had.
                        damager.DamageMods.StunChance = StunChance;
                        damager.DamageMods.StunTimeBonus = StunDuration;

                        // Recalculation comes after the writes so the new stun values feed into
                        // the move's attack values.
                        cm.ActiveCombatMove.RecalculateAttackValues();
                    }
                }
            }
        }
    }

}
