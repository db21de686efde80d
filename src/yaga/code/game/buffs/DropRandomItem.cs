/*
 * On apply, looks up the player's inventory and, when an item id is set, spawns that item at the
 * target's position with the "drop" tag and then removes one unit of it from the inventory.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.utils;
using yaga.code.game.user_data;

namespace yaga.code.game.buffs
{
    class DropRandomItem : BuffEffect
    {
        public DropRandomItem()
        {
        }

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            Inventory inventory = YagaGame.CurrentGame.Player.Inventory;
            string itemId = null;
            if(itemId == null)
            {
                return;
            }

            Globals.Instance.GameActions.SpawnItem(itemId, buffTarget.transform.position, "drop");

            inventory.RemoveItem(itemId, buffTarget, 1);
            return;
        }
    }
}
