/*
 * When the item is consumed, the configured buff is applied to the target through GameActions;
 * with no buff set, nothing happens.
 */
using yaga.code.engine;
using yaga.code.game.buffs;
using yaga.code.game.utils;

namespace yaga.code.game.items
{
    public class AddBuffOnConsume : ItemEffect
    {
        public Buff BuffToAdd;
        
        public override void OnConsumed(Entity targetEntity)
        {
            if (BuffToAdd)
            {
                Globals.Instance.GameActions.AddBuff(targetEntity, BuffToAdd);
            }
        }
    }
}
