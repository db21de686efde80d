/*
 * Equipping adds the buff to the target's BuffHolder tagged with this effect's RuntimeUniqueId.
 * Unequipping removes all buffs from that source, so only buffs tagged with this id are taken off.
 */
using yaga.code.engine;
using yaga.code.game.buffs;
using yaga.code.game.utils;

namespace yaga.code.game.items
{
    public class AddBuffOnEquip : ItemEffect
    {
        public Buff BuffToAdd;
        
        public override void OnEquip(Entity targetEntity)
        {
            // The target must have a BuffHolder component.
            var buffHolder = targetEntity.GetComponent<BuffHolder>();
            if (BuffToAdd)
            {
                buffHolder.AddBuff(BuffToAdd, RuntimeUniqueId);
            }
        }

        public override void OnUnequip(Entity targetEntity)
        {
            var buffHolder = targetEntity.GetComponent<BuffHolder>();
            if (BuffToAdd)
            {
                buffHolder.RemoveBuffsFromSource(RuntimeUniqueId);
            }
        }
    }
}
