/*
 * Buff effect that lowers its holder's bad luck in proportion to the coins the player gains.
 * OnApply records the coin count as a baseline. Each update reduces bad luck by any gain times the
 * multiplier and then raises the baseline to the new count.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Reduce bad Luck when pick Up")]
    class ReducebadLuckOnGoldGain : BuffEffect
    {
        private int initialCoinsNo;
        private CharacterStats stats;
        public float BadLuckReductionMultiplier = 1f;
        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            stats = buffTarget.GetComponent<CharacterStats>();
            initialCoinsNo = YagaGame.CurrentGame.Player.NrOfCoins;
        }

        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {

            if (eventId == BuffEvent.Update)
            {
                if (initialCoinsNo < YagaGame.CurrentGame.Player.NrOfCoins)
                {
                    stats.DecreaseBadLuck((YagaGame.CurrentGame.Player.NrOfCoins - initialCoinsNo) * BadLuckReductionMultiplier);
                    // The baseline only moves up. From 10 coins, spending down to 4 and then
                    // picking up 3 gives 7, which is below 10, so no reduction follows.
                    initialCoinsNo = YagaGame.CurrentGame.Player.NrOfCoins;
                }
            }
        }
    }
}
