/*
 * Buff effect that restores a fixed amount of stamina to its holder when it hits another entity
 * with a non-melee hit that dealt damage.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Restore stamina when hitting others")]
    class RestoreStaminaWhenHittingOthersWithRanged : BuffEffect
    {
        private CharacterStats state;
        public float StaminaRestored = 1f;
        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            // Melee hits and hits with zero damage given restore nothing.
            if (eventId == BuffEvent.HasHitOther && !hitResults.IsMelee && hitResults.DamageGiven > 0)
            {
                // Stats are cached on the first qualifying hit.
                if (state == null)
                {
                    state = buffTarget.GetComponent<CharacterStats>();
                }
                state.RecoverStamina(StaminaRestored);
            }
            base.OnBuffEvent(eventId, buffTarget, other);
        }
    }
}
