/*
 * Buff effect that restores stamina once, on apply, equal to a fraction of the holder's maximum
 * stamina plus a flat bonus. For example, a maximum of 50, a multiplier of 0.4 and a bonus of 5
 * restores 25.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.user_data;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Restore stamina")]
    class RestoreStamina : BuffEffect
    {
        public float StaminaBonus;
        [Range(0f, 1f)]
        public float StaminaMultiplier = 1f;
        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            var stats = buffTarget.GetComponent<CharacterStats>();
            stats.RecoverStamina(stats[Stat.MaxStamina] * StaminaMultiplier + StaminaBonus);
            base.OnApply(buffTarget, buffDuration);
        }
    }
}
