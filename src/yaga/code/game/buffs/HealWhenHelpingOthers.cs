/*
 * Adds BuffToAdd to the buff holder for each HelpedOtherEntity event. On each update it drains the
 * persistent HelpedOtherEntity events. OnHelpedOthers then adds the buff to the holder's own
 * BuffHolder, which OnApply caches.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.content;
using yaga.code.game.utils;
using TMPro;
using DamageCalculator = yaga.code.game.combat.CombatRules;
using yaga.code.game.behaviours;
using yaga.code.game.content.orbs;
using static yaga.code.game.Strings;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Heal when helping others")]
    class HealWhenHelpingOthers : BuffEffect
    {
        public Buff BuffToAdd;
        private BuffHolder buffHolder;
        /// <summary>
        /// Handed to ProcessPersistentEvents together with the HelpedOtherEntity id.
        /// </summary>
        private const string UniqueId = "HealWhenHelpingOthers";
        public HealWhenHelpingOthers()
        {
        }

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);

            buffHolder = buffTarget.GetComponent<BuffHolder>();
        }

        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            if(eventId == BuffEvent.OnUpdate)
            {
                Globals.Instance.Events.ProcessPersistentEvents((uint)YagaEvents.HelpedOtherEntity, UniqueId, OnHelpedOthers);
            }

            // Base handling runs after the event queue has been drained.
            base.OnBuffEvent(eventId, buffTarget, other);
        }

        private void OnHelpedOthers(YagaEventArgs eventArgs)
        {
            buffHolder.AddBuff(BuffToAdd);    
        }
    }
}
