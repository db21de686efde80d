/*
 * Adds a stat modifier whose flat bonus depends on the player's coins at the moment the buff is
 * applied. The modifier is keyed by RuntimeUniqueId so OnRemoved can take exactly it back off.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Add Stats")]
    internal class AddGoldToStatBuff : BuffEffect
    {
        public Stat AppliesTo;
        public float Multiplier = 1f;
        
        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);

            var charStats = buffTarget.GetComponent<CharacterStats>();
            
            if (charStats)
            {
                // Two points per ten coins: 50 coins gives 10. The value is computed once here, so
                // coins gained later do not change it.
                var bonusHp = YagaGame.CurrentGame.Player.NrOfCoins / 10 * 2;
                charStats.AddStatMod(RuntimeUniqueId, AppliesTo, Multiplier, bonusHp);
            }
        }
        
        public override void OnRemoved(Entity buffTarget)
        {
            buffTarget.GetComponent<CharacterStats>().RemoveStatMod(RuntimeUniqueId);
                        
            base.OnRemoved(buffTarget);
        }
    }
}
