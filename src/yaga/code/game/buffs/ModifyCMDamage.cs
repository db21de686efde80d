using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.data_objects;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    /// <summary>
    /// Adds a bonus to the candidate combat move. This example will modify the damage of the candidate combat move
    /// that the player triggers
    /// </summary>
    [AddComponentMenu("Yaga/Buffs/Buff - Modify CM Damage")]
    class ModifyCMDamage : BuffEffect
    {
        // Enter your string as a StringKey
        [Strings.YagaProperty("yaga.code.game.Strings+CombatMoveNames.Values")]
        public string TargetCombatMove;
        public float DamageMultiplier = 1;
        public float DamageBonus = 10;
        private Entity buffTarget;
        private CombatMoves cm;
        private Damager modifiedDamager;
        private float originalMultiplier;
        private float originalBonus;
        

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            this.buffTarget = buffTarget;
            buffTarget.RegisterForEvents(OnEntityEvents);
            this.cm = buffTarget.GetComponent<CombatMoves>();
        }
        public override void OnRemoved(Entity buffTarget)
        {
            base.OnRemoved(buffTarget);
            buffTarget.UnregisterFromEvents(OnEntityEvents);
            RestoreDamager();
        }

        private void RestoreDamager()
        {
            if (this.modifiedDamager)
            {
                this.modifiedDamager.DamageMods.DamageMultiplier = this.originalMultiplier;
                this.modifiedDamager.DamageMods.DamageBonus = this.originalBonus;
            }
            this.modifiedDamager = null;
        }

        private void OnEntityEvents(uint eventId, YagaEventArgs eventArgs)
        {
            if (eventId == GameEvents.OnCombatMoveStarted)
            {
                // The damage mods are applied once to the active move's Damager when the target
                // move starts, and restored when the buff is removed.
                var args = eventArgs as CombatMoveEventArgs;
                if (args.Settings.Name == this.TargetCombatMove)
                {
                    if (this.cm)
                    {
                        Damager activeDamager = this.cm.ActiveCombatMove.GetComponent<Damager>();
                        if (activeDamager != this.modifiedDamager)
                        {
                            RestoreDamager();
                            this.modifiedDamager = activeDamager;
                            this.originalMultiplier = activeDamager.DamageMods.DamageMultiplier;
                            this.originalBonus = activeDamager.DamageMods.DamageBonus;
                            float damageMul = this.originalMultiplier;
                            // A multiplier of 0 is treated as unset: the buff's multiplier replaces it
                            // instead of zeroing the result. For example, 1.5 × 2 gives 3, and 0 with
                            // 2 gives 2.
                            activeDamager.DamageMods.DamageMultiplier = damageMul != 0 ? damageMul * DamageMultiplier : DamageMultiplier;
                            // The bonus is added once on top of the Damager's original bonus.
                            activeDamager.DamageMods.DamageBonus = this.originalBonus + DamageBonus;
                        }
                        // Attack values are recomputed so the changed mods take effect on this use
                        // of the move.
                        this.cm.ActiveCombatMove.RecalculateAttackValues();
                    }
                    
                }
            }
        }
    }
}
