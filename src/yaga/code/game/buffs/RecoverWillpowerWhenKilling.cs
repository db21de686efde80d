/*
 * Buff effect that restores a fixed amount of willpower to its holder each time it kills another
 * entity. Every event is then passed on to the base handler.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Recover willpower when killing others")]
    class RecoverWillpowerWhenKilling : BuffEffect
    {
        private CharacterStats state;
        public float WillpowerRestored = 1f;
        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            if (eventId == BuffEvent.HasKilledOther)
            {
                // Stats are looked up on the first kill and kept for later kills.
                if (state == null)
                {
                    state = buffTarget.GetComponent<CharacterStats>();
                }
                state.RecoverWillpower(WillpowerRestored);
            }
            base.OnBuffEvent(eventId, buffTarget, other);
        }
    }
}
