/*
 * Turns on GodMode in the bearer's CharacterStats when applied and turns it off when removed.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;

namespace yaga.code.game.buffs.passives
{
    /// <summary>
    /// Makes the player invincible for the duration of the buff
    /// </summary>
    [AddComponentMenu("Yaga/Buffs/Buff - Invincible buff")]
    class InvincibleBuff : BuffEffect
    {
        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            buffTarget.GetComponent<CharacterStats>().GodMode = true;
        }

        public override void OnRemoved(Entity buffTarget)
        {
            base.OnRemoved(buffTarget);
            // This sets false rather than restoring an earlier value, so GodMode granted by
            // another source is cleared as well.
            buffTarget.GetComponent<CharacterStats>().GodMode = false;
        }
    }
}
