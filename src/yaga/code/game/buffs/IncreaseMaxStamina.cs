/*
 * Raises max stamina through a stat modifier keyed by the buff's runtime id, and tops up current
 * stamina when the bearer was at full. On removal it drops the modifier and clamps current stamina
 * to the lowered max.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Increase Max Willpower")]
    class IncreaseMaxStamina : BuffEffect
    {
        public float Bonus = 0;
        public float Multiplier = 1f;

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);

            var stats = buffTarget.GetComponent<CharacterStats>();
            var oldMaxStamina = stats[Stat.MaxStamina];

            stats.AddStatMod(this.RuntimeUniqueId, Stat.MaxStamina, Multiplier, Bonus);
            // Only a bearer at full stamina (ratio 1) gets the gain added. For example, max 100
            // raised to 120 recovers 20, so the bar stays full, while a partially drained bearer
            // keeps its current stamina.
            if (stats.StaminaRatio == 1)
            {
                stats.ComputeStat(Stat.MaxStamina);
                var diffInStamina = stats[Stat.MaxStamina] - oldMaxStamina;
                if (diffInStamina > 0)
                {
                    stats.RecoverStamina(diffInStamina);
                }
            }
        }

        public override void OnRemoved(Entity buffTarget)
        {
            buffTarget.GetComponent<CharacterStats>().RemoveStatMod(this.RuntimeUniqueId);
            var stats = buffTarget.GetComponent<CharacterStats>();
            // Recomputed before the clamp so the comparison uses the max without this buff's
            // modifier.
            stats.ComputeStat(Stat.MaxStamina);
            if (stats.CurrentStamina > stats[Stat.MaxStamina])
            {
                stats.CurrentStamina = stats[Stat.MaxStamina];
            }
            base.OnRemoved(buffTarget);
        }

    }
}
