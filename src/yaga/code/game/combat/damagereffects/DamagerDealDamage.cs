/*
 * Applies the attack's normal damage to the hit entity by handing every attack detail to
 * CombatRules.ResolveAttackDamage.
 */
using yaga.code.engine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components.attackdata;
using UnityEngine;

namespace yaga.code.game.combat.damagereffects
{
    [CreateAssetMenu(menuName = "Yaga/Damager Effects/Deal Damage (Reduce Health)")]
    public class DamagerDealDamage : DamagerEffect
    {
        public override void Apply(Entity target, AttackData attackData, Vector2 direction, AttackValues damageValues)
        {
            // Powershot, melee flag, invulnerability bypass, weapon type and weapon all come from
            // the attack data and its move settings unchanged.
            CombatRules.ResolveAttackDamage(attackData.SourceEntity, target, damageValues, direction, attackData.PointOfContact, attackData.Powershot, attackData.CombatMoveSettings.MeleeAttack, attackData.CombatMoveSettings.IgnoreInvulnerability, attackData.CombatMoveSettings.WeaponType, attackData.CombatMoveSettings.WeaponUsed);
        }
    }
}
