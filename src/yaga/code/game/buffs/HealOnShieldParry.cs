/*
 * Adds BuffToAdd to the buff holder each time it blocks damage during the combat move named
 * TargetCombatMove. On each update it drains persistent BlockedDamage events. HandleParryEvent
 * then checks the active move and adds the buff. Both components it uses are cached in OnApply.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.utils;
using static yaga.code.game.Strings;

namespace yaga.code.game.buffs
{
    class HealOnShieldParry : BuffEffect
    {
        [YagaProperty(typeof(Strings.CombatMoveNames))]
        public string TargetCombatMove;
        public Buff BuffToAdd;

        private CombatMoves cm = null;
        /// <summary>
        /// Handed to ProcessPersistentEvents together with the BlockedDamage id.
        /// </summary>
        private string uniqueName = "HealOnShieldParry";
        private BuffHolder bh = null;
        public HealOnShieldParry()
        {

        }

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            cm = buffTarget.GetComponent<CombatMoves>();
            bh = buffTarget.GetComponent<BuffHolder>();
        }

        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            base.OnBuffEvent(eventId, buffTarget, other, hitResults);

            if (eventId == BuffEvent.OnUpdate)
            {
                Globals.Instance.Events.ProcessPersistentEvents((uint)YagaEvents.BlockedDamage, uniqueName, HandleParryEvent);
            }
        }

        private void HandleParryEvent(YagaEventArgs eventArgs)
        {
            // Blocks during any other move, or with no active move or no CombatMoves, add nothing.
            if (cm && cm.ActiveCombatMove != null && cm.ActiveCombatMove.Settings.Name == TargetCombatMove)
            {
                ParryEffectArgs pe = (eventArgs as ParryEffectArgs);
                // One buff is added for each matching blocked-damage event, all to the holder's
                // own BuffHolder.
                bh.AddBuff(BuffToAdd);
            }
        }
    }
}
