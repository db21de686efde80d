/*
 * Restores a fixed amount of stamina to the buff holder each time it kills another entity with a
 * non-melee hit that dealt damage. Every buff event, whether it matched or not, is then passed on
 * to the base handler.
 */
using ui;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.behaviours;
using yaga.code.game.utils;
using yaga.code.game.vfx_n_audio;
using Globals = yaga.code.game.utils.Globals;

namespace yaga.code.game.buffs
{
    
    [AddComponentMenu("Yaga/Buffs/Buff - Restore stamina when hitting others")]
    internal class RestoreStaminaWhenKillingOthersWithRanged : BuffEffect
    {
        private CharacterStats state;

        public float StaminaRestored = 10.0f;

        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null,
            HitResultsEventArgs hitResults = null)
        {
            if (eventId == BuffEvent.HasKilledOther && hitResults.IsMelee == false && hitResults.DamageGiven > 0.0f)
            {
                // CharacterStats is looked up on the first qualifying kill and reused after that.
                if (state == null)
                     state = buffTarget.GetComponent<CharacterStats>();

                state.RecoverStamina(StaminaRestored);
            }

            base.OnBuffEvent(eventId, buffTarget, other);
        }
    }
}
