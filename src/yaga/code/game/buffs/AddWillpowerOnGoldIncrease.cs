/*
 * Converts increases in the player's coin count into willpower for the buff target. OnApply
 * records the current coin count as a baseline, and each combat tick compares the live count
 * against it.
 */
using UnityEngine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Add Gold To Willpower when increasing")]
    class AddWillpowerOnGoldIncrease : BuffEffect
    {
        public float WillpowerMultiplier = 1f;

        CharacterStats stats;

        int initialCoinsNo;

        public override void OnApply(engine.Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            stats = buffTarget.GetComponent<CharacterStats>();
            initialCoinsNo = YagaGame.CurrentGame.Player.NrOfCoins;
        }

        public override void OnBuffEvent(global::BuffEvent eventId, engine.Entity buffTarget, engine.Entity other = null, engine.HitResultsEventArgs hitResults = null)
        {
            if (eventId == BuffEvent.CombatTick)
            {
                // Only a rise above the baseline counts. If coins fall below it, the baseline
                // stays where it was, so coins regained up to that level earn nothing.
                if (initialCoinsNo < YagaGame.CurrentGame.Player.NrOfCoins)
                {
                    // With a baseline of 10, a current count of 14 and a multiplier of 1.5, the
                    // target recovers 6 willpower. The baseline then moves to 14 so the same coins
                    // are not counted twice.
                    stats.RecoverWillpower((YagaGame.CurrentGame.Player.NrOfCoins - initialCoinsNo) * WillpowerMultiplier);
                    initialCoinsNo = YagaGame.CurrentGame.Player.NrOfCoins;
                }
            }
        }
    }
}
