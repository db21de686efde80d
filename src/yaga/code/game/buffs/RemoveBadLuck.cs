/*
 * Buff effect that lowers the holder's bad luck once, on apply, by a fraction of its maximum bad
 * luck plus a flat bonus. For example, a maximum of 100, a multiplier of 0.5 and a bonus of 10
 * removes 60.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.user_data;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Remove Bad Luck")]
    class RemoveBadLuck : BuffEffect
    {
        public float BadLuckBonus;
        [Range(0f, 1f)]
        public float BadLuckMultiplier = 1f;
        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            var stats = buffTarget.GetComponent<CharacterStats>();
            stats.DecreaseBadLuck(stats[Stat.MaxBadLuck] * BadLuckMultiplier + BadLuckBonus);
            base.OnApply(buffTarget, buffDuration);
        }
    }
}
