/*
 * Deals an extra, separate hit to targets carrying any of TargetEntityTags, sized from the
 * triggering attack's computed damage.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat.datatypes;

namespace yaga.code.game.combat.damagereffects
{
    [CreateAssetMenu(menuName = "Yaga/Damager Effects/Additional Damage Per Creature Type")]
    public class DamagerAdditionalDamagePerCreatureType : DamagerEffect
    {
        [Header("Bonus damage to entities with tags.")]
        public float AdditionalDamageMultiplier;
        public float AdditionalBonusDamage;
        public TagList TargetEntityTags;

        public override void Apply(Entity target, components.attackdata.AttackData attackData, Vector2 direction, AttackValues damageValues)
        {
            if(target == null)
            {
                return;
            }

            if (TargetEntityTags != null && target.Tags.HasAny(TargetEntityTags))
            {
                // Multiplier 0.5 on 20 damage plus bonus 3 gives 13, resolved by DealPureDamage
                // with its own critical roll and resistance.
                float result_damage = (AdditionalDamageMultiplier * damageValues.ComputedDamage) + AdditionalBonusDamage;
                CombatRules.DealPureDamage(attackData.SourceEntity, target, result_damage, direction, attackData.PointOfContact);
            }
        }
    }
}
