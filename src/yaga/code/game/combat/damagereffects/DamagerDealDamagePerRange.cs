/*
 * Adds extra pure damage to ranged hits, scaled by how far the target stands from the attacker
 * through a curve.
 */
using yaga.code.engine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components.attackdata;
using yaga.code.game.healing;
using yaga.code.game.utils;
using UnityEngine;

namespace yaga.code.game.combat.damagereffects
{
    [CreateAssetMenu(menuName = "Yaga/Damager Effects/Deal Damage depending on range")]
    public class DamagerDealDamagePerRange : DamagerEffect
    {
        [Header("Bonus damage to entities with tags.")]
        public float AdditionalDamageMultiplier;
        public AnimationCurve DamageMultiplierCurve;
        public float MaxRange;

        public override void Apply(Entity target, AttackData attackData, Vector2 direction, AttackValues damageValues)
        {
            // Melee attacks and missing targets get no bonus.
            if(target == null || attackData.CombatMoveSettings.MeleeAttack)
            {
                return;
            }

            float distance = Vector2.Distance(target.transform.position, attackData.SourceEntity.transform.position);
            // The distance is clamped to MaxRange and then normalised for the curve. With MaxRange
            // 10, a distance of 15 clamps to 10 and evaluates the curve at 1.
            distance = Mathf.Clamp(distance, 0, MaxRange);

            float multiplier = DamageMultiplierCurve.Evaluate(distance / MaxRange); 

            // The bonus is a share of the attack's computed damage. For example, multiplier 0.5,
            // damage 20 and curve value 0.8 give 8.
            var value = AdditionalDamageMultiplier * damageValues.ComputedDamage * multiplier;

            CombatRules.DealPureDamage(attackData.SourceEntity, target, value, direction, attackData.PointOfContact,false); 
        }
    }
}
