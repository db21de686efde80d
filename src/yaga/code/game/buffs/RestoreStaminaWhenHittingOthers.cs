/*
 * Buff effect that restores a fixed amount of stamina to its holder each time it hits another
 * entity, whatever the hit's damage or type.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Restore stamina when hitting others")]
    class RestoreStaminaWhenHittingOthers : BuffEffect
    {
        private CharacterStats state;
        public float StaminaRestored = 1f;
        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            if (eventId == BuffEvent.HasHitOther)
            {
                // Stats are looked up on the first hit and cached for the rest of the buff.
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
