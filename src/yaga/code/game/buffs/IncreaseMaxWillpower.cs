/*
 * Raises max willpower with a stat modifier keyed by the buff's runtime id, and heals the bearer
 * by however much the max grew, so current willpower rises with it.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Increase Max Willpower")]
    class IncreaseMaxWillpower : BuffEffect
    {
        public float Bonus = 0;
        public float Multiplier = 1f;

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);

            var stats = buffTarget.GetComponent<CharacterStats>();
            var oldMaxWillpower = stats[Stat.MaxWillpower];
            
            stats.AddStatMod(this.RuntimeUniqueId, Stat.MaxWillpower, Multiplier, Bonus);
            stats.ComputeStat(Stat.MaxWillpower);

            // The heal does not depend on being at full. For example, max 50 raised to 60 heals
            // 10, and a multiplier below 1 gives a negative difference and no heal.
            var diffInWillpower = stats[Stat.MaxWillpower] - oldMaxWillpower;
            if (diffInWillpower > 0)
            {
                stats.HealUp(diffInWillpower, false);
            }
        }

        public override void OnRemoved(Entity buffTarget)
        {
            buffTarget.GetComponent<CharacterStats>().RemoveStatMod(this.RuntimeUniqueId);
            base.OnRemoved(buffTarget);
        }

    }
}
