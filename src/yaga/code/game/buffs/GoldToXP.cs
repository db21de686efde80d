/*
 * Converts the player's coin gains into XP for the buff holder. OnApply takes a snapshot of the
 * coin count. Each update, any rise above the snapshot is multiplied by XPMultiplier, granted as
 * XP, and becomes the new snapshot. For example, with 100 coins at the start, 130 later and a
 * multiplier of 2, the holder gets 60 XP. The snapshot is never lowered, so after spending, only
 * coins above the last snapshot earn XP.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Add Gold To XP")]
    class GoldToXP : BuffEffect
    {
        private CharacterStats stats = null;
        private int initialCoinsNo = 0;
        public float XPMultiplier = 1f;
        public GoldToXP()
        {
        }

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            // OnBuffEvent uses this cached CharacterStats.
            stats = buffTarget.GetComponent<CharacterStats>();
            initialCoinsNo = YagaGame.CurrentGame.Player.NrOfCoins;
        }

        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            if (eventId == BuffEvent.OnUpdate)
            {
                if(initialCoinsNo < YagaGame.CurrentGame.Player.NrOfCoins)
                {
                    stats.AddXP((YagaGame.CurrentGame.Player.NrOfCoins - initialCoinsNo) * XPMultiplier);
                    initialCoinsNo = YagaGame.CurrentGame.Player.NrOfCoins;
                }               
            }
        }
    }
}
