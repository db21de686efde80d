/*
 * For ranged hits only, raises the attack's critical chance by a set amount, clamps it to 0 to
 * 100, and resolves the hit as a powershot with an undefined weapon.
 */
using yaga.code.engine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components.attackdata;
using yaga.code.game.healing;
using yaga.code.game.utils;
using UnityEngine;

namespace yaga.code.game.combat.damagereffects
{
    [CreateAssetMenu(menuName = "Yaga/Damager Effects/Deal Crit Damage (Reduce Health)")]
    public class GiveCritChanceToFlyingHammer : DamagerEffect
    {
        [Range(0,1f)]
        public float CriticalChance;

        public override void Apply(Entity target, AttackData attackData, Vector2 direction, AttackValues damageValues)
        {
            // Melee hits deal no damage through this effect at all.
            if (attackData.CombatMoveSettings.MeleeAttack)
            {
                return;
            }

            // The bonus is added and then clamped, so 20 plus 0.5 gives 20.5, and 99.8 plus 0.5
            // stops at 100.
            damageValues.CriticalChance += CriticalChance;
            damageValues.CriticalChance = Mathf.Clamp(damageValues.CriticalChance, 0f, 100f);

            // Powershot is forced to true here, while the weapon is always reported as undefined.
            CombatRules.ResolveAttackDamage(attackData.SourceEntity, target, damageValues, direction, attackData.PointOfContact, true, attackData.CombatMoveSettings.MeleeAttack, attackData.CombatMoveSettings.IgnoreInvulnerability, attackData.CombatMoveSettings.WeaponType, WeaponUsed.WeaponUsedUndefined);
        }
    }
}
