/*
 * Event payload carrying one int, OnwerEntityId, for the inventory's owner.
 */
namespace yaga.code.engine {
    public class InventoryChangedEventArgs : YagaEventArgs
    {
        public int OnwerEntityId;
    }
}
