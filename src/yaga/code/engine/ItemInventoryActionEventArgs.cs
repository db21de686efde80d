/*
 * Inventory action payload; unless the sender sets them, ItemIndex defaults to -1 and
 * RandomDropDirection to false.
 */
using yaga.code.game.items;

namespace yaga.code.engine
{
	public class ItemInventoryActionEventArgs : YagaEventArgs
	{
		public int EntityId;
		public Item Item;
		public int TargetEntityId;
		public string ForgingSlot;
		public bool RandomDropDirection = false;
		public int ItemIndex = -1;
	}
}
