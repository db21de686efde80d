/*
 * Adds a buff to a hit target that has a BuffHolder, with a set percent chance, if the target
 * lacks that buff and matches the tag filter.
 */
using System;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.buffs;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.combat.damagereffects
{
    [CreateAssetMenu(menuName = "Yaga/Damager Effects/Apply buff on hit")]
    class DamagerApplyBuffOnHit : DamagerEffect
    {
        [Header("Buff to be applied")]
        public Buff Buff;
        public TagList TargetEntityTags;

        [Range(1,100)]
        public float ChanceToApply = 100.0f;
        public override void Apply(Entity target, components.attackdata.AttackData attackData, Vector2 direction, AttackValues damageValues)
        {
            BuffHolder holder = target.GetComponent<BuffHolder>();
            if ( holder == null )
            {
                return;
            }

            if (MathHelpers.Chance100(ChanceToApply) && !holder.HasBuff(Buff.Id))
            {
                // An empty or null tag list accepts every target. The chance is rolled before this
                // check, even for targets the filter then rejects.
                if (TargetEntityTags == null || TargetEntityTags.Count == 0 || target.Tags.HasAny(TargetEntityTags))
                {
                    holder.AddBuff(Buff, null);
                }
            }
        }
    }
}
