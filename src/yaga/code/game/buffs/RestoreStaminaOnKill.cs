/*
 * Buff effect that restores a fixed amount of stamina to its holder each time it kills an entity
 * tagged enemy. Every event is passed on to the base handler.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Recover willpower when killing others")]
    class RestoreStaminaOnKill : BuffEffect
    {
        private CharacterStats state;
        public float StaminaRestored = 10f;
        [Range(0f, 1f)]
        public float ChanceToApply = 0.5f;
        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            if (eventId == BuffEvent.HasKilledOther)
            {
                if(other!=null)
                {
                    // Kills of entities without this tag restore nothing.
                    if (other.HasTag("enemy"))
                    {
                        // Stats are fetched on the first qualifying kill and reused for later
                        // ones.
                        if (state == null)
                        {
                            state = buffTarget.GetComponent<CharacterStats>();
                        }
                        state.RecoverStamina(StaminaRestored);

                    }
                }
            }
            base.OnBuffEvent(eventId, buffTarget, other);
        }
    }
}
