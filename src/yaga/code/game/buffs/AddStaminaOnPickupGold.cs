/*
 * Restores stamina to the buff target in proportion to the coins picked up while the buff runs.
 * OnApply caches the target's CharacterStats. On each combat tick the buff asks the global event
 * system for coin pickup events under its own unique name, and CoinsPickedUp turns each one into
 * stamina recovery.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.behaviours;
using yaga.code.game.prefs;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Add Gold To HP when pick Up")]
    class AddStaminaOnPickupGold : BuffEffect
    {
        string uniqueName = "AddStaminaOnPickupGold";

        float lastCoinNo = 0;
        CharacterStats stats;

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            lastCoinNo = YagaGame.CurrentGame.Player.NrOfCoins;
            stats = buffTarget.GetComponent<CharacterStats>();
        }

        public override void OnBuffEvent(global::BuffEvent eventId, Entity buffTarget, Entity other = null, engine.HitResultsEventArgs hitResults = null)
        {
            if (eventId == BuffEvent.CombatTick)
            {
                // This polls once per combat tick, so pickups reach CoinsPickedUp only while ticks
                // arrive. uniqueName identifies this buff as the caller.
                Globals.Instance.Events.ProcessPersistentEvents(GameEvents.FwCoinsPickedUp, uniqueName, CoinsPickedUp);
            }
        }

        void CoinsPickedUp(YagaEventArgs eventArgs)
        {
            CoinsPickedUPEventArgs hea = eventArgs as CoinsPickedUPEventArgs;

            // The stamina restored equals the coin count in the event, so 3 coins restore 3
            // stamina. It uses the stats cached in OnApply.
            stats.RecoverStamina(hea.CoinsPickedUp);
        }
    }
}
